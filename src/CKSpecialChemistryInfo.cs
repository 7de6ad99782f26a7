/*
 * Data for one tab: a panel id, a button label, the type used for matching, and '|'-separated
 * text.
 */
using UnityEngine;

public enum eSpecialCheBtnType
{
    eMudi,
    eYuanli,
    eYongpin,
}


public class CKSpecialChemistryInfo {

    public string m_panelId;
    public string m_btnName;
    public eSpecialCheBtnType m_btnType;
    public string m_content;
    
}
