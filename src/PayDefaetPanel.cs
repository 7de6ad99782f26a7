using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 支付失败页面
/// </summary>
public class PayDefaetPanel : MonoBehaviour
{
    [SerializeField] Button btnBack;
    // Use this for initialization
    void Start()
    {
        btnBack.onClick.AddListener(() =>
        {
            // Leaves the failure page by going back to the book screen.
            MonoSingleton<UIMgr>.GetInst().PushPanel("BookPanel");
        });
    }
}
