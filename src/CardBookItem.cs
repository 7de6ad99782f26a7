/*
 * One course a coupon can be spent on, in CardDetialPanel's list (pooled): shows the course and
 * whether the user already has it; ticking it adds its position to the panel's picked positions
 * (CardDetialPanel.index), unticking takes it out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardBookItem : MonoBehaviour
{
    public Text m_BookName;
    public Text m_CategoryName;
    public GameObject m_Having;
    public Toggle m_Choose;

    public CardBookInfo cardBookInfo;
    private int m_Index;

    public void Init(CardBookInfo info, int index)
    {
        cardBookInfo = info;
        m_Index = index;
        m_BookName.text = info.BookName;
        m_CategoryName.text = info.CategoryName;
        m_Having.SetActive(info.HavingBook == "true");
        m_Choose.onValueChanged.RemoveAllListeners();
        m_Choose.isOn = false;
        m_Choose.onValueChanged.AddListener(OnChoose);
    }

    private void OnChoose(bool isOn)
    {
        CardDetialPanel panel = GetComponentInParent<CardDetialPanel>();
        panel.index.Remove(m_Index);
        if (isOn)
        {
            panel.index.Add(m_Index);
        }
    }
}
