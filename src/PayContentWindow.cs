/*
 * Shows a course purchase confirmation. On Awake it scales in from zero and requests order details
 * for the current order ID, then fills in the book picture, name, publisher, price and description
 * when the reply arrives. Confirming requires the agreement toggle; otherwise a tip asks the user
 * to tick it, and the tip disappears once the toggle is turned on. Confirm, cancel and opening the
 * service agreement all destroy the window; confirm and the agreement button first raise an event
 * for other listeners.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PayContentWindow : MonoBehaviour
{
    public Image bookImg;
    public Text bookNameText;
    public Text publisherText;
    public Text orderContentText;
    public Text orderPriceText;
    public Toggle agreeToggle;
    public Text tipConfirmSverice;
    public Button btnConfirmPay;
    public Button btnCancelPay;
    public Button btnGetSevriceProtocol;
    public GameObject m_Content;
    void Awake()
    {
        InitPayContentWindow();
    }

    void Start()
    {

        agreeToggle.onValueChanged.AddListener((bool a) =>
        {
            agreeToggleOnValueChanged();
        });
        btnConfirmPay.onClick.AddListener(() =>
        {
            ConfirmPay();
        });
        btnCancelPay.onClick.AddListener(() =>
        {
            CloseWindow();
        });
        btnGetSevriceProtocol.onClick.AddListener(() =>
        {
            GetSevriceProtocol();
        });
        
    }

    void agreeToggleOnValueChanged()
    {
        if (agreeToggle.isOn && tipConfirmSverice.gameObject.activeSelf)
        {
            tipConfirmSverice.text = string.Empty;
            tipConfirmSverice.gameObject.SetActive(false);
        }
    }

    public void InitPayContentWindow()
    {
        transform.localScale = Vector3.zero;
        // Content stays hidden until ResolverJson runs, so empty fields are not shown while
        // waiting.
        m_Content.gameObject.SetActive(false);
        // Scale grows from 0 to 1 over 0.4 s, slightly overshooting before settling.
        transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        tipConfirmSverice.gameObject.SetActive(false);
        string myBookId = CUserInfoManager.instance.m_OrderInfo.m_nOrderID;
        Singleton<PostMgr>.GetInst().GetPaymentOrderDetail(myBookId, ResolverJson);
    }

    void ResolverJson(LitJson.JsonData json)
    {
        // The content is shown even when the reply reports an error.
        m_Content.gameObject.SetActive(true);
        // A code of 0 means success; any other code logs an error and leaves the text fields as
        // they were.
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            CDebug.LogError("PayContentWindow Error!");
            return;
        }
        var item = json["data"];
        var bookName = item["goodsName"].ToString();
		var publisherName = item["Vendor"].ToString();
        //书状态
		var status = item["status"].ToString();
        var price = item["total"].ToString();
        var picture = item["Imgurl"].ToString();
        // The picture is fetched only when no sprite is set yet, and is assigned later when the
        // image loads.
        if (bookImg.sprite == null)
        {
            Singleton<PostMgr>.GetInst().LoadImage(picture, (Sprite sprite) =>
            {
                bookImg.sprite = sprite;
            });
        }
        bookNameText.text = bookName;
        publisherText.text = string.Format("出版社:{0}", publisherName);
        orderPriceText.text = string.Format("¥ {0}元", price);
        orderContentText.text = string.Format("课程包括{0}的所有章节的<color=#0066e4>知识点课件，AR难点知识展示，随堂练习</color>等丰富练习.\n<color=#ff0000>购买后享一年内不限次数学习</color>", bookName);

        // The parsed name, vendor, image URL and price are stored on the order info for later
        // steps.
        OrderInfo tempInfo = CUserInfoManager.instance.m_OrderInfo;
        tempInfo.m_nOrderShopName = bookName;
		tempInfo.m_strVendor = publisherName;
        tempInfo.m_strImageUrl = picture;
        tempInfo.m_nOrderPrice = price;
    }

    void ConfirmPay()
    {
        if (!agreeToggle.isOn)
        {
            tipConfirmSverice.gameObject.SetActive(true);
            tipConfirmSverice.text = "请认真查看智慧课堂服务协议并勾选";
            return;
        }
        // Raised only after the agreement is ticked; the window closes right after.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(CKEventId.GAME_MESSAGE_CONFIRM_PAY);
        Debug.Log("跳转PayWidegt");
        CloseWindow();
    }

    void CloseWindow()
    {
        Destroy(gameObject);
    }

    void GetSevriceProtocol()
    {
        // Requests the help widget with the service agreement page, then closes this window.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<HelpWidget.HelpWidgetQuestionInfo>(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.ServiceAgreement);
        CloseWindow();
    }
}
