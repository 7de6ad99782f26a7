/*
 * Holds a chapter node's fields as read from the book directory, and turns its child nodes into
 * lessons on first use.
 */
using System.Collections.Generic;
using LitJson;

// A chapter node of a book directory with its lessons (CStringExt.GetChapterInfo), read from ChildNode on first use.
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
    private List<LessonInfo> m_Linfos;
    public List<LessonInfo> Linfos
    {
        get
        {
            // The list is built once and cached, so later changes to ChildNode are not seen; a
            // null or non-array ChildNode gives an empty list rather than null.
            if (m_Linfos == null)
            {
                m_Linfos = new List<LessonInfo>();
                if (ChildNode != null && ChildNode.IsArray)
                {
                    // Each child becomes one LessonInfo in array order, through the GetLessonInfo
                    // extension.
                    for (int i = 0; i < ChildNode.Count; i++)
                        m_Linfos.Add(ChildNode[i].GetLessonInfo());
                }
            }
            return m_Linfos;
        }
    }
}
