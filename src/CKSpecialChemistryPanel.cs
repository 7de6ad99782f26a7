/*
 * Pairs each blackboard and button at the same index with an info entry. Init fills both, wires
 * the click handlers and hides the panel. OnActive then shows the panel and selects the first
 * entry's type. OnShowBlackborad shows the boards whose type matches and swaps the button sprites.
 * Init must run before OnActive, because OnActive reads csInfo[0] and each board's scInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class CKSpecialChemistryPanel : MonoBehaviour {

    List<CKSpecialChemistryInfo> csInfo = new List<CKSpecialChemistryInfo>();

    public Button[] m_Buttons;
    public CKSpecialChemistryBlackboard[] m_blackboards;
    public Sprite m_HighLightSprite;
    public Sprite m_NormalSprite;

    void Start () {
		
	}
	

    private void OnDestroy()
    {
        m_blackboards = null;
        csInfo = null;
    }
    
    public void Init(List<CKSpecialChemistryInfo> infos)
    {
        csInfo = infos;
        // The number of blackboards drives the loop, so infos and m_Buttons need at least that
        // many entries, or the indexing throws.
        for(int i = 0; i < m_blackboards.Length; i++)
        {
            m_blackboards[i].Init(csInfo[i]);
            m_Buttons[i].GetComponentInChildren<Text>().text = csInfo[i].m_btnName;
        }
        // Only three buttons are wired, always by fixed index, so three buttons and three infos
        // are required. Each further Init call adds another listener per button.
        m_Buttons[0].onClick.AddListener(()=> { OnShowBlackborad(csInfo[0].m_btnType); });
        m_Buttons[1].onClick.AddListener(() => { OnShowBlackborad(csInfo[1].m_btnType); });
        m_Buttons[2].onClick.AddListener(() => { OnShowBlackborad(csInfo[2].m_btnType); });
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 激活界面
    /// </summary>
    public void OnActive(bool isActive)
    {
        // All boards are hidden first so that only the one OnShowBlackborad selects ends up
        // visible.
        for(int i = 0; i < m_blackboards.Length; i++)
        {
            m_blackboards[i].gameObject.SetActive(false);
        }

        gameObject.SetActive(isActive);

        if (isActive)
        {
            OnShowBlackborad(csInfo[0].m_btnType);
        }
    }
    /// <summary>
    /// 显示当前黑板
    /// </summary>
    public void OnShowBlackborad(eSpecialCheBtnType type)
    {
        for(int i = 0; i < m_blackboards.Length; i++)
        {
            // Boards are matched by type rather than by index. If two infos share a type, both
            // boards show and both buttons are highlighted.
            if(m_blackboards[i].scInfo.m_btnType == type)
            {
                m_blackboards[i].OnActive(true);
                m_Buttons[i].GetComponent<Image>().sprite = m_HighLightSprite;
            }
            else
            {
                m_blackboards[i].OnActive(false);
                m_Buttons[i].GetComponent<Image>().sprite = m_NormalSprite;
            }
        }

        
    }

}
