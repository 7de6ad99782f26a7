/*
 * Shows a list of introduction buttons with a text area. Init makes one button per info, names it
 * with the info's m_btnId and hides the panel. A click, or showing the panel, calls
 * OnShowBlackborad. That method highlights the button whose id matches and writes its content into
 * m_Content, turning each '|' into a line break.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CKSpecialChemistryIntroducePanel : CKSpecialChemistryBasePanel
{
    [SerializeField]
    protected GameObject m_ButtonRoot;
    [SerializeField]
    protected Button m_ButtonPrefab;
    [SerializeField]
    protected Text m_Content;
    /// <summary>
    /// csInfo and m_Buttons are read by the same index i, which holds while Init creates a button
    /// for every info.
    /// </summary>
    List<CKSpecialChemistryIntruduceInfo> csInfo=new List<CKSpecialChemistryIntruduceInfo>();
    List<Button> m_Buttons = new List<Button>();



    public Sprite m_HighLightSprite;
    public Sprite m_NormalSprite;

    /// <summary>
    /// Without a prefab, Init stops before making buttons and leaves the panel active.
    /// </summary>
    public void Init(List<CKSpecialChemistryIntruduceInfo> infos)
    {
        csInfo = infos;
        if (m_ButtonPrefab != null)
        {
            m_ButtonPrefab.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogWarning("m_ButtonPrefab is null");
            return;
        }
        for (int i = 0; i < csInfo.Count; i++)
        {

            GameObject inst_ = UIHelper.AddUIChild(m_ButtonPrefab.gameObject, m_ButtonRoot);
            if (inst_ != null)
            {
                inst_.name = csInfo[i].m_btnId.ToString();
                inst_.SetActive(true);
                Button btn_ = inst_.GetComponent<Button>();
                if (btn_ != null)
                {
                    btn_.GetComponentInChildren<Text>().text = csInfo[i].m_btnName;
                    btn_.onClick.AddListener(() =>
                    {
                        // The id is read back from the button's name, the value Init stored from
                        // m_btnId.
                        OnShowBlackborad(int.Parse(inst_.name));
                    });
                    m_Buttons.Add(btn_);
                }
            }
        }
        gameObject.SetActive(false);
    }

    public override void OnActive(bool isActive)
    {
        base.OnActive(isActive);
        if (isActive && m_Buttons.Count > 0)
        {
            // Selects the first button on show, if Init created any buttons.
            OnShowBlackborad(int.Parse(m_Buttons[0].name));
        }
    }

    private void OnShowBlackborad(int id)
    {
        int index_ = id;
        // Every button whose info id equals id gets the highlight sprite and all others the normal
        // one; if several match, the last match picks the content.
        for (int i = 0; i < csInfo.Count; i++)
        {
            if (csInfo[i].m_btnId == id)
            {
                m_Buttons[i].GetComponent<Image>().sprite = m_HighLightSprite;
                index_ = i;
            }
            else
            {
                m_Buttons[i].GetComponent<Image>().sprite = m_NormalSprite;
            }
        }
        UpdateContent(csInfo[index_]);

    }
      
    /// <summary>
    /// Example: "a|b|c" is split into three parts and joined as "a\nb\nc", with no break after the
    /// last part; content without '|' is shown as it is, and null or empty content clears the text.
    /// </summary>
    private void UpdateContent(CKSpecialChemistryIntruduceInfo scInfo)
    {
        if (!string.IsNullOrEmpty(scInfo.m_content))
        {
            string content_ = "";
            if (scInfo.m_content.Contains("|"))
            {
                string[] contents = scInfo.m_content.Split('|');
                for (int i = 0; i < contents.Length; i++)
                {
                    content_ += contents[i];
                    if (i < contents.Length - 1)
                    {
                        content_ += "\n";
                    }

                }
            }
            else
            {
                content_ = scInfo.m_content;
            }
            m_Content.text = content_;
        }
        else
        {
            m_Content.text = "";
        }
        

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        csInfo = null;
        m_Buttons = null;
    }
}
