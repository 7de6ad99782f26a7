/*
 * Shows the payment success screen, where the back button and the result button both push
 * BookPanel through UIMgr.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 支付成功
/// </summary>
public class PaySucessPanel : MonoBehaviour
{
    [SerializeField] Button btnBack;
    [SerializeField] Button btnResult;
    // Use this for initialization
    void Start()
    {
        btnBack.onClick.AddListener(()=>
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel("BookPanel");
        });

        btnResult.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel("BookPanel");
        });
    }
}
