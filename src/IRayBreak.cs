/*
 * A component whose ray detection is paused (iSwitch.TryOff) while a press that began over the UI
 * lasts, and resumed (iSwitch.TryOn) when it ends; it works only while iSwitch.count is 0.
 */
public interface IRayBreak
{
    SwitchCount iSwitch { get; }
}
