/*
 * Shows one guide dialogue line from a CKSecialChemistryGuidInfo and sizes its background to fit
 * the text. Init sets the text, hides the panel, arms a one-time resize and finds Canvas/Window
 * under the manager's UIRoot. OnActive(true) then resizes once, moves that window last among its
 * siblings so it draws above them, and requests the info's audio.
 */
#region U3D编辑器状态
#pragma warning disable 0168
#pragma warning disable 0219
#pragma warning disable 0162
#endregion U3D编辑器状态

using Assets.Scripts.Framework;
using UnityEngine;
using UnityEngine.UI;

public class CKnowledgeQAPanelCartoonByChemistry : CKSpecialChemistryBasePanel
{
    [SerializeField]
    private Text textView;

    [SerializeField]
    private RectTransform textBg;

    /// <summary>
    /// 该面板由于上下对话的显示bg不一样，需要适配
    /// </summary>
    private Transform m_Panel;

    /// <summary>
    /// 是否调整过大小
    /// </summary>
    private bool isResize;

    /// <summary>
    /// 讨论信息
    /// </summary>
    private CKSecialChemistryGuidInfo guidInfo;

    protected override void Awake()
    {
        base.Awake();

        textBg.gameObject.SetActive(false);
    }

    public void Init(CKSecialChemistryGuidInfo info)
    {
        guidInfo = info;
        textView.text = guidInfo.m_textInfo;

        gameObject.SetActive(false);
        // Each Init arms one resize, which happens on the next activation.
        isResize = true;

        textBg.gameObject.SetActive(false);

        //上下对话UI
        if (MonoSingleton<CKSpecialChemistryManager>.GetInst().UIRoot != null)
        {
            m_Panel = MonoSingleton<CKSpecialChemistryManager>.GetInst().UIRoot.transform.Find("Canvas/Window");
        }
    }

    public override void OnActive(bool isActive)
    {
        base.OnActive(isActive);

        if (isActive)
        {
            AdjustBgSize();

            if (m_Panel != null)
            {
                //对话一直出现在最后，遮住前面的
                m_Panel.SetAsLastSibling();
            }

            //播放对话语音
            Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.PlayCarroonAudio_Level2, guidInfo.m_audiopath);
        }
    }

    /// <summary>
    /// 动态调整面板大小
    /// </summary>
    private void AdjustBgSize()
    {
        if (isResize)
        {
            isResize = false;

            // The background is enabled before anything is measured.
            textBg.gameObject.SetActive(true);

            RectTransform textRect = textView.gameObject.GetComponent<RectTransform>();


            // Rebuilding first makes the text's size reflect the current string.
            LayoutRebuilder.ForceRebuildLayoutImmediate(textRect);

            // Text under 50 high counts as one line and gets a fixed background height of 110.
            // Taller text gets 60 of padding, so text 90 high gives a background 150 high.
            Vector2 dv = textBg.sizeDelta;
            //文本高度小于50时，是一行的话的bg的大小，边界值
            if (textRect.sizeDelta.y < 50)
            {
                dv.y = 110;
            }
            else
            {
                dv.y = 60 + textRect.sizeDelta.y;
            }

            textBg.sizeDelta = dv;

            LayoutRebuilder.ForceRebuildLayoutImmediate(textBg);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        guidInfo = null;
    }
}
