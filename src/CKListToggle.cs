/*
 * Shows one entry of a toggle list: InitToggle stores the entry, shows its text, switches the
 * toggle off and activates the object, and the listener added in Start reports the entry's event
 * ID whenever the toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKListToggle : MonoBehaviour
{
    public Toggle m_Toggle;
    public Text m_Text;
    //事件信息 
    private ListToggleInfo m_ListToggleInfo;

     // Start is called before the first frame update
    void Start()
    {
        if (m_Toggle!=null)
        {
            m_Toggle.onValueChanged.AddListener(
             value =>
             {
                 // Switching off sends nothing, so only selecting the entry fires its event,
                 // including when InitToggle resets it to off.
                 if (value)
                 {
                     CKEventManager.instance.NotifyKListener(m_ListToggleInfo.m_nEventID);
                 }
             });
        }
    }

    public void InitToggle(ListToggleInfo info)
    {
        m_ListToggleInfo = info;
        string suffix = CUserInfoManager.instance.m_CurrKnowledgeVersion;//新增，为资源路劲名称添加版本名称
        m_Text.text = info.m_strContent;
        m_Toggle.isOn = false;
        this.gameObject.SetActive(true);
    }

}
