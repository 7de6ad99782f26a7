using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button of a knowledge point's button list (CButtonList): its background and icon come from the
/// list's bundle by name, and a tap raises its event on the knowledge point's bus.
/// </summary>
public class CKListButton : MonoBehaviour
{
    public Button m_Button;
    public Image m_BgImage;
    public Image m_IconImage;
    //按钮信息
    private ListButtonInfo m_ListButtonInfo;

    void Start()
    {
        if (m_Button != null)
        {
            m_Button.onClick.AddListener(delegate
            {
                CKEventManager.instance.NotifyKListener(m_ListButtonInfo.m_nEventID);
            });
        }
    }

    /// <summary>
    /// Must be called before the button can be tapped; the sprites are set when the bundle has loaded.
    /// </summary>
    public void InitButton(string abpath, ListButtonInfo info)
    {
        m_ListButtonInfo = info;
        string suffix = CUserInfoManager.instance.m_CurrKnowledgeVersion;//新增，为资源路劲名称添加版本名称
        CABManager.instance.LoadAssetBundle(abpath, suffix, delegate (string urlhead, AssetBundle ab)
        {
            if (ab == null)
            {
                return;
            }
            if (m_BgImage != null && info.m_strImageName.Length > 0)
            {
                m_BgImage.sprite = ab.LoadAsset<Sprite>(info.m_strImageName);
            }
            if (m_IconImage != null && info.m_strIconName.Length > 0)
            {
                m_IconImage.sprite = ab.LoadAsset<Sprite>(info.m_strIconName);
            }
        });
        gameObject.SetActive(true);
    }
}
