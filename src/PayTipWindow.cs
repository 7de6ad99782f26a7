/*
 * Shows the purchase prompt for the current book once its trial chapters are used up. Awake claims
 * the static instance and builds the window at once. It picks the tip text by whether the school
 * name is empty, hides the content and requests the order. The reply fills the price, stores the
 * order details in CUserInfoManager's order info, and only then shows the content. Every button
 * destroys the window and may open another panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PayTipWindow : MonoBehaviour
{
    public static PayTipWindow instance;
    public Button btnNotNeed;
    public Button btnGoBuy;
    public Button btnActivate;
    public Text m_lbPriceTips;
    public GameObject m_Content;
    public Text m_TipText;
    public Button m_btnCompleteUInfo;

    private string schoolname;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            // A second window replaces the first, so only the newest one stays alive and reachable
            // through instance.
            Destroy(instance.gameObject);
            instance = this;
        }

        InitPayTipWindow();
    }

    void Start()
    {
        btnNotNeed.onClick.AddListener(CloseWindow);
        btnGoBuy.onClick.AddListener(OpenPayWindow);
        btnActivate.onClick.AddListener(OpenActivateTipWindow);
    }

    public void InitPayTipWindow()
    {
        int bookid = CUserInfoManager.instance.m_CurrBID;

        schoolname = CUserInfoManager.instance.m_UserInfo.StrSchoolName;
        // An empty school name adds the profile button, the only path here to the account panel.
        if (schoolname.Length <= 0)
        {
            m_TipText.text = "您已用完试用章节内容，\n如需继续查看，请先完善您的个人信息，并移步购买哦";
            m_btnCompleteUInfo.gameObject.SetActive(true);
            m_btnCompleteUInfo.onClick.AddListener(CompleteUInfo);
        }
        else
        {
            m_TipText.text = "您已用完试用章节内容，如需继续查看，请移步购买哦~";
        }

        m_Content.transform.localScale = Vector3.zero;
        m_Content.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        // The content stays hidden until ResolverJson gets a successful reply.
        m_Content.gameObject.SetActive(false);

        Singleton<PostMgr>.GetInst().ShopBuyBooK(bookid, ResolverJson);
    }

    private void ResolverJson(LitJson.JsonData json)
    {
        btnNotNeed.interactable = true;
        // Any nonzero code logs an error and closes the window without showing a price.
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            CDebug.LogError("PayTipWindow Error!");
            Destroy(gameObject);
            return;
        }

        LitJson.JsonData data = json["data"];
        string finalPrice = data["orderTotal"].ToString();
        string orderID = data["orderId"].ToString();
        string orderNo = data["orderIdentifyId"].ToString();

        // For example, an orderTotal of 19.9 shows as "¥ 19.9元".
        m_lbPriceTips.text = string.Format("¥ {0}元", finalPrice);

        OrderInfo currOrder = CUserInfoManager.instance.m_OrderInfo;
        currOrder.m_nOrderID = orderID;
        currOrder.m_nOrderNo = orderNo;
        currOrder.m_nOrderPrice = finalPrice;
        m_Content.gameObject.SetActive(true);
    }

    private void OpenActivateTipWindow()
    {
        // Disabling the button blocks repeat clicks while the window is still on screen.
        btnActivate.interactable = false;
        MonoSingleton<UIMgr>.GetInst().PushPanel("ActiveInputPanel");
        Destroy(gameObject);
    }

    private void OpenPayWindow()
    {
        btnGoBuy.interactable = false;
        MonoSingleton<UIMgr>.GetInst().PushPanel("PayPanel");
        CloseWindow();
    }

    private void CloseWindow()
    {
        Destroy(gameObject);
    }

    private void CompleteUInfo()
    {
        //关闭面板
        Destroy(gameObject);
        // Unity defers Destroy to the end of the frame, so this call still runs.
        MonoSingleton<UIMgr>.GetInst().PushPanel("AccountPanel");
    }
}
