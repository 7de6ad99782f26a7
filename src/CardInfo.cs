/*
 * Holds one card's fields as strings that start empty. The static instance carries the card that
 * was picked from CardItem to CardDetialPanel.
 */
using UnityEngine;

public class CardInfo
{
    /// <summary>
    /// Whoever opens CardDetialPanel sets this first; the panel reads it in Awake and OnEnter.
    /// </summary>
    public static CardInfo instance;
    private void Awake()
    {
        if (instance==null)
        {
            instance = this;
        }
    }

    //卡ID
    public string Id = string.Empty;
    //课程Id
    public string m_CardId = string.Empty;
    //体验券价值
    public string m_FaceValue = string.Empty;
    //卡种类型
    public string m_CardType = string.Empty;
    //卡名
    public string m_CardName = string.Empty;
    //使用平台
    public string m_UseType = string.Empty;
    //卡券失效时间
    public string m_EndTime = string.Empty;
    //卡券状态
    public string m_Status = string.Empty;
    //提示语
    public string m_Hint = string.Empty;
    //体验券规格
    public string m_Content = string.Empty;


}
