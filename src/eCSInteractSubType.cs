/*
 * The sub-experiments of the interactive lab. The lesson's JSON names each one by number
 * (m_interactSubId "0".."3"), which the root panel parses into this type; eInterctSubType3 is the last.
 */
public enum eCSInteractSubType
{
    eInterctSubType0 = 0,
    eInterctSubType1 = 1,
    eInterctSubType2 = 2,
    eInterctSubType3 = 3,
}
