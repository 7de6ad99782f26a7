/*
 * Listener ids on the older bus. Choosing a job (JobDropdown) raises LID__RESET_USER_INFO__, which
 * CUserInfoWidget hears as 1601 (ChangeJob).
 */
public enum CListenerID
{
    LID__RESET_USER_INFO__ = 1601,
}
