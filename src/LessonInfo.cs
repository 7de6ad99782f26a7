/*
 * A lesson's directory fields plus its knowledge points: KInfos turns each ChildNode element into
 * a KnowledgePointInfo with GetKnowledgePointInfo and keeps that list.
 */
using System.Collections.Generic;
using LitJson;

// A lesson node of a book directory with its knowledge points (CStringExt.GetLessonInfo), read from ChildNode on first use.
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
    private List<KnowledgePointInfo> m_KInfos;
    public List<KnowledgePointInfo> KInfos
    {
        get
        {
            // The list is built only once, so later changes to ChildNode do not show in it.
            if (m_KInfos == null)
            {
                m_KInfos = new List<KnowledgePointInfo>();
                // A null or non-array ChildNode gives an empty list, never null.
                if (ChildNode != null && ChildNode.IsArray)
                {
                    for (int i = 0; i < ChildNode.Count; i++)
                        m_KInfos.Add(ChildNode[i].GetKnowledgePointInfo());
                }
            }
            return m_KInfos;
        }
    }
}
