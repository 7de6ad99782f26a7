/// <summary>
/// An enum whose only member, None, has the value zero.
/// </summary>
public enum eRecordEnterKnowledgeType
{
    None,
}
