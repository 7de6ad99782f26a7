/*
 * Back button for the coupon page: when the previous window is named "UserPanel" it sends event
 * 103 with 3; otherwise UIMgr returns to the last panel.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 优惠券界面
/// </summary>
public class CouponPanel : UnityEngine.MonoBehaviour
{
    public Button btnBack;

    void Start()
    {
        btnBack.onClick.AddListener(() =>
        {
            //判定上个界面是否为user
            if(MonoSingleton<UIMgr>.GetInst().PreBWindow.name.Equals("UserPanel"))
            {
                //回到用户页
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(103, 3);
            }
            else
            {
                MonoSingleton<UIMgr>.GetInst().BackToLastPanel();
            }
        });
    }
}
