/*
 * A hover ray detector that UI presses pause like any IRayBreak.
 */
public interface IRayHoverBreak : IRayBreak
{
}
