/*
 * Pages whose viewing time is recorded (PostMgr.StartRecord sends the name and the number).
 */
public enum eDataRecordPageType
{
    帮助界面 = 1,
}
