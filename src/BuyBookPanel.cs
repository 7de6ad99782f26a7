/*
 * Binds this purchase panel's controls by index, wires the back button to return to the previous
 * panel, and builds one reusable slide tween. OnEnter plays the tween forward to bring the panel
 * to the local origin. OnExit plays it backwards, and when the tween finishes rewinding the panel
 * is hidden, made non-interactive and unblocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using DG.Tweening;

public class BuyBookPanel : BasePanel
{
    private Button m_Btn_Back;
    private Text m_Txt_BookNum;
    private Button m_Btn_Coupous;
    private Text m_Txt_CoupousName;
    private Text m_Txt_NeedPay;
    private Text m_Txt_RealPay;
    private void GetBindComponents(GameObject go)
    {
        // The indices must match the binding order set on the ComponentAutoBindTool, and each type
        // argument must match the component at that index.
        ComponentAutoBindTool tool = go.GetComponent<ComponentAutoBindTool>();
        m_Btn_Back = tool.GetBindComponent<Button>(0);
        m_Txt_BookNum = tool.GetBindComponent<Text>(1);
        m_Btn_Coupous = tool.GetBindComponent<Button>(2);
        m_Txt_CoupousName = tool.GetBindComponent<Text>(3);
        m_Txt_NeedPay = tool.GetBindComponent<Text>(4);
        m_Txt_RealPay = tool.GetBindComponent<Text>(5);
    }
    public override void Init()
    {
        GetBindComponents(gameObject);
        RegisterUIEvents();
        // Auto-kill is off and the tween starts paused, so the one tween can be played forward and
        // back on every enter and exit.
        var tween = thisRect.DOLocalMove(Vector3.zero, 0.3f)
            .SetEase(Ease.InOutQuad)
            .SetAutoKill(false)
            .Pause();
        // This runs only when the backward play reaches the start, so the panel is hidden after
        // the slide-out finishes.
        tween.onRewind += () =>
        {
            SetPanelVisual(false);
            SetPanelInteract(false);
            SetBlock(false);
        };
    }
    private void RegisterUIEvents()
    {
        m_Btn_Back.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().BackToLastPanel();
        });
        m_Btn_Coupous.onClick.AddListener(null);
    }
    public override void OnEnter()
    {
        base.OnEnter();
        thisRect.DOPlayForward();
    }
    public override void OnExit()
    {
        base.OnExit();
        thisRect.DOPlayBackwards();
    }
}
