/// <summary>
/// Plain data of one hot knowledge point on the home page: id, name, book id, category, grade,
/// semester, free flag and user count.
/// </summary>
public class HomePageHotKnowledgeInfo
{
    public int m_KnowledgeId;
    public string m_KnowledgeName = string.Empty;
    public int m_BookId;
    public string m_CategoryName = string.Empty;
    public bool m_Free;
    public int m_GradeId;
    public string m_GradeName = string.Empty;
    public string m_SemesterName = string.Empty;
    public int m_UserCount;
}
