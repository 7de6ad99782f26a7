using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 收藏夹 List 中每一个书本的信息
/// </summary>
public class CollectionBookInfo
{
    /// <summary>
    /// 书本名字
    /// </summary>
    public string m_strBookName = string.Empty; //格式： (1.0=> 0号)书本名字

    /// <summary>
    /// 知识点信息
    /// </summary>
    public List<CKnowledgeInfo> m_KnowledgeInfos = new List<CKnowledgeInfo>();
}
