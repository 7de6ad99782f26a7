/*
 * Fills the user badge with the name, the remaining trial days and a button that opens the rename
 * window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeadIcon : MonoBehaviour
{
    public Text nameText;
    public Text dateText;
    public GameObject tipDay;
    public Button btnModifyName;
    void Start()
    {
        btnModifyName.onClick.AddListener(() => { MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("ModifyUserName", UILAYER.MID); });
    }

    public void InitHeadIcon(CUserInfo userInfo)
    {
        // The phone number is shown when the name is empty. StrName must not be null.
        if (userInfo.StrName.Length <= 0)
        {
            nameText.text = userInfo.StrPhoneNumber;
        }
        else
        {
            nameText.text = userInfo.StrName;
        }
        // The day badge shows only while days remain. For example, 5 gives a size-26 "5" followed
        // by 天.
        if (userInfo.m_FreeDay > 0)
        {
            tipDay.SetActive(true);
            dateText.text = "<size=26>" + userInfo.m_FreeDay.ToString() + "</size>天";
        }
        else
        {
            tipDay.SetActive(false);
        }

    }
    private static UnityEngine.Events.UnityAction acs;

}
