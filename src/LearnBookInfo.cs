/*
 * Holds one book's progress entry parsed by CLearnInfoWidget: percent, book id and name, plus the
 * last node's id, name, image URL and link.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 学习进度信息
/// </summary>
public class LearnBookInfo
{
    public float m_fPercent;
    public int m_BID;
    public int m_LastNodeKPID;

    public string m_ImgUrl = string.Empty;
    public string m_strName = string.Empty;
    public string m_strLastNodeKPName = string.Empty;
    public string m_LastNodeKPURL = string.Empty;
}
