/*
 * Which of the profile's fields ModifyPanel edits; each value's name is also the name of that
 * field's child object in the panel.
 */
public enum OpenState
{
    UPDATE_NAME,
    UPDATE_ACCOUNT,
    UPDATE_PHONE,
    UPDATE_SCHOOL,
    UPDATE_ID,
    UPDATE_GRADE,
    UPDATE_CLASS,
    UPDATE_EMAIL,
    UPDATE_PASS,
}
