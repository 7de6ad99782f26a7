/*
 * Ids sent on the knowledge point's bus (CKEventManager.NotifyKListener): a subject's lesson has
 * been created.
 */
public class CEventType
{
    public const int ChangeSubjectCteateSuccess = 6035;
}
