using System.Collections.Generic;
using LitJson;

// A lesson node of a book directory with its knowledge points (CStringExt.GetLessonInfo).
public class LessonInfo : IDataInterface
{
    public int ID { get { return Id; } }
    public string NAME { get { return Name; } }
    public int Id;
    public string Name = string.Empty;
    public int BookId;
    public string Description = string.Empty;
    public int ParentId;
    public int ComplexLevel;
    public bool Published;
    public int Code;
    public bool Free;
    public bool LastNode;
    public JsonData ChildNode;
    public int Sort;
    public bool IsValid;
    public List<KnowledgePointInfo> KInfos = new List<KnowledgePointInfo>();
}
