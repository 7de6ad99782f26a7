/// <summary>
/// A grade's id and name, both kept as strings.
/// </summary>
public class InitializeInfo
{
    public string m_GradeId = string.Empty;
    public string m_GradeName = string.Empty;
}
