/*
 * Start panel: its start button replaces it with UserPanel on the panel stack, and its tips button
 * shows a top-layer tip window and closes it three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UITestStart : BasePanel
{
    public Button btn_Start;
    public Button btn_Tips;

    protected override void Start()
    {
        btn_Start.onClick.AddListener(() => 
        {
            PanelManage.Instance.OpenPanel("UserPanel" , true);
        });

        btn_Tips.onClick.AddListener(() => 
        {
            PanelManage.Instance.OpenMinOrTopPanel("PayDefaetTipWindow", EUILayer.Top);
            // Invoke looks Hide up by name. Each click schedules its own close, so an earlier
            // pending Hide can close a window that a later click reopened.
            Invoke("Hide", 3.0f);
        });
    }

    void Hide()
    {
        PanelManage.Instance.CloseMinOrTopPanel("PayDefaetTipWindow", EUILayer.Top);
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }
}
