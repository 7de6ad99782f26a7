/*
 * A component that EventBreakRegister pauses (iSwitch.TryOff) while a press or scroll begun over
 * the UI lasts, and resumes (iSwitch.TryOn) after.
 */
public interface IUiBreak
{
    SwitchCount iSwitch { get; }
}
