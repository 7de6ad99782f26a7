/// <summary>
/// Holds a subject's id and name; the name starts empty, not null.
/// </summary>
public class CSubjectInfo
{
    public int m_nSubjectID;
    public string m_strSubjectName = string.Empty;
}
