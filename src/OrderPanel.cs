/*
 * The user centre's "my orders" screen (UserPanel pushes "OrderPanel"): it holds the order list
 * (MyOrderWidget) and loads it on every entry; InitMyOrderWidget reloads it, as the order details do
 * on their way back and as a deleted order (event 6016) does.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderPanel : BasePanel
{
    public MyOrderWidget m_MyOrderWidget;
    public Button m_btnBack;

    public override void Init()
    {
        m_btnBack.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel(EPanelType.UserPanel);
        });
        EventManager.instance.getSyncListenEventManager.AddListener(6016, InitMyOrderWidget);
    }

    void OnDestroy()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener(6016, InitMyOrderWidget);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        InitMyOrderWidget();
    }

    public void InitMyOrderWidget()
    {
        m_MyOrderWidget.InitMyOrderWidget();
    }
}
