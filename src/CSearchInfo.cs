/// <summary>
/// A search result: m_KId and m_KName, book id, free flag, category, grade and semester names.
/// </summary>
public class CSearchInfo
{
    public int m_KId;
    public string m_KName = string.Empty;
    public int m_BookId;
    public bool m_Free;
    public string m_CategoryName = string.Empty;
    public string m_GradeName = string.Empty;
    public string m_SemesterName = string.Empty;
}
