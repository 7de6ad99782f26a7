/// <summary>
/// Plain data of one book on the home page: its id and name, category, grade, semester, free flag
/// and two counts.
/// </summary>
public class HomePageBookInfo
{
    public int m_BookId;
    public string m_BookName = string.Empty;
    public int m_CategoryId;
    public string m_CategoryName = string.Empty;
    public bool m_Free;
    public int m_GradeId;
    public string m_GradeName = string.Empty;
    public int m_KPointCount;
    public int m_LearnigCount;
    public string m_SemesterName = string.Empty;
}
