/// <summary>
/// Book record with an id, a Number and five strings (Name, BookNodesCount, CategoryName,
/// DictionariesName, GradeName), each empty by default.
/// </summary>
public class QueryBookInfo
{
    public int id;
    public string Name = string.Empty;
    public int Number;
    public string BookNodesCount = string.Empty;
    public string CategoryName = string.Empty;
    public string DictionariesName = string.Empty;
    public string GradeName = string.Empty;
}
