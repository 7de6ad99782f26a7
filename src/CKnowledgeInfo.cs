/// <summary>
/// Plain data for one knowledge point: its ids, name, progress, lock, read and focus flags, address
/// string, price and description.
/// </summary>
public class CKnowledgeInfo
{
    public int m_KID;
    public string m_KName = string.Empty;
    public int m_LID;
    public int m_PID;
    public float m_KnowledgeProgress;
    public bool m_IsLOCK;
    public string m_KnowledgeUrl = string.Empty;
    public int m_isComplexLevel;
    public bool m_IsRead;
    public bool m_isFocus;
    public float m_PriceRanges;
    public string m_Description = string.Empty;
}
