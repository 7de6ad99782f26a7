/*
 * Holds one lesson's id, names, read and lock flags, price, and its knowledge points.
 */
using System.Collections.Generic;

public class CLessonInfo
{
    public int m_nLessonId;
    public string m_strLessonName = string.Empty;
    public string m_strTipsName = string.Empty;
    public bool m_IsRead;
    public bool m_IsLock;
    public float m_PriceRanges;
    public List<CKnowledgeInfo> m_KnowledgeInfos = new List<CKnowledgeInfo>();
}
