using System.Collections.Generic;
using LitJson;

// A chapter node of a book directory with its lessons (CStringExt.GetChapterInfo).
public class ChapterInfo
{
    public int Id;
    public string Name = string.Empty;
    public int BookId;
    public string Description = string.Empty;
    public int ParentId;
    public int ComplexLevel;
    public bool Published;
    public string Code = string.Empty;
    public bool Free;
    public bool LastNode;
    public string BookModels = string.Empty;
    public JsonData ChildNode;
    public int Sort;
    public bool IsValid;
    public List<LessonInfo> Linfos = new List<LessonInfo>();
}
