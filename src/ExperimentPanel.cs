using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An experiment panel of a chemistry knowledge point: a title with its icon, a text and a picture
/// downloaded from its address. It opens when the knowledge point raises its event; the close button
/// hides it.
/// </summary>
public class ExperimentPanel : MonoBehaviour
{
    public Text m_TitleText;
    public Image m_IconImage;
    public Text m_ContentText;
    public Image m_ContentImage;
    public Button m_CloseBtn;

    private ExpanelInfo m_ExpanelInfo;

    void Start()
    {
        if (m_CloseBtn != null)
        {
            m_CloseBtn.onClick.AddListener(delegate
            {
                gameObject.SetActive(false);
            });
        }
    }

    public void InitExperimentPanel(ExpanelInfo info)
    {
        m_ExpanelInfo = info;
        CKEventManager.instance.AddKEvent(OnKEvent);
        if (m_TitleText != null)
        {
            m_TitleText.text = info.m_sTitle;
        }
        if (m_ContentText != null)
        {
            m_ContentText.text = info.m_sContentText;
        }
        if (m_IconImage != null && info.m_sIconPath.Length > 0)
        {
            m_IconImage.sprite = Resources.Load<Sprite>(info.m_sIconPath);
        }
        if (m_ContentImage != null && info.m_sContentImageUrl.Length > 0)
        {
            Singleton<NetworkMgr>.GetInst().GetSprite(info.m_sContentImageUrl, (isSuccess, msg, sprite) =>
            {
                if (isSuccess && m_ContentImage != null)
                {
                    m_ContentImage.sprite = sprite;
                }
            });
        }
    }

    private void OnKEvent(int eventID)
    {
        if (this != null && eventID == m_ExpanelInfo.m_EventID)
        {
            gameObject.SetActive(true);
        }
    }
}
