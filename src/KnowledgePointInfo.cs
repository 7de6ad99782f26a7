// A knowledge-point node of a book directory (CStringExt.GetKnowledgePointInfo).
public class KnowledgePointInfo : IDataInterface
{
    /// <summary>
    /// ID and NAME expose Id and Name through IDataInterface, as LessonInfo does.
    /// </summary>
    public int ID { get { return Id; } }
    public string NAME { get { return Name; } }
    public int Id;
    public string Name = string.Empty;
    public int BookId;
    public string Description = string.Empty;
    public int ParentId;
    public int ComplexLevel;
    public bool Published;
    /// <summary>
    /// Code is a string here, while LessonInfo.Code is an int.
    /// </summary>
    public string Code = string.Empty;
    public bool Free;
    public bool LastNode;
    public int Sort;
    public bool IsValid;
}
