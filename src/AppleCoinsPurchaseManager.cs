/*
 * Drives a consumable in-app purchase for a web-page order and reports the outcome back to that
 * page. SetPayMessage stores the order number and amount. ApplePayCoins maps the amount to a store
 * product, shows the wait window, hides the H5 view, starts the store purchase and posts the
 * amount to the server. Unity IAP then calls ProcessPurchase, which reports the order number to
 * the server, or calls OnPurchaseFailed, and each path closes the wait window. The successful
 * confirmation and OnPurchaseFailed send the result to the page through
 * EvaluatingJavaScript_ApplePay, and a timeout in Update gives the H5 view back if no result
 * arrives within m_WaitTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using LitJson;

public class AppleCoinsPurchaseManager : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// Each entry is registered as a consumable in Init, so the same coin pack can be bought again;
    /// the IDs GetProductId produces need to be listed here to be registered with the store.
    /// </summary>
    [SerializeField]
    List<string> m_ProductNames = new List<string>();

    public static AppleCoinsPurchaseManager instance;

    IStoreController controller;
    bool hasInit = false;

    public string m_ApplePurchaseData { get; set; }


    public string m_orderNum { get; set; }
    public string m_payData { get; set; }

    bool m_ApplePayTimer;
    float m_currentWaitTime;
    /// <summary>
    /// Timeout in seconds, compared in Update against m_currentWaitTime, which grows by
    /// Time.deltaTime each frame.
    /// </summary>
    float m_WaitTime=60;

    /// <summary>
    /// The timeout only counts while this is true; Init resets it to false and nothing here sets it
    /// back, so callers enable it from outside.
    /// </summary>
    public bool isCutDown { get; set; }

    private void Awake()
    {
        if (instance==null)
        {
            instance = this;
        }
        Init();
        // Deactivating stops Update until something reactivates the object, while callers still
        // reach the public methods through instance.
        gameObject.SetActive(false);
    }

    void Start()
    {
        
    }

    void Init()
    {
        if (hasInit)
        {
            return;
        }
        // hasInit flips before the store reports back, and controller is set only later in
        // OnInitialized.
        hasInit = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < m_ProductNames.Count; i++)
        {
            builder.AddProduct(m_ProductNames[i], ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
        m_ApplePayTimer = false;
        isCutDown = false;
    }


    // Update is called once per frame
    void Update()
    {
        if (!hasInit)
        {
            return;
        }


        // With the default 60 s the H5 view comes back about a minute after ApplePayCoins reset
        // m_currentWaitTime to 0; clearing m_ApplePayTimer keeps it from firing again.
        if (isCutDown && m_ApplePayTimer)
        {
            m_currentWaitTime += Time.deltaTime;
            if (m_currentWaitTime>m_WaitTime)
            {
                m_ApplePayTimer = false;
                OpenOrCloseWaitWindow(false);
                MonoSingleton<OpenURL_H5>.GetInst().Show();
            }
        }
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        m_ApplePayTimer = false;
        OpenOrCloseWaitWindow(false);
        MonoSingleton<OpenURL_H5>.GetInst().EvaluatingJavaScript_ApplePay(false);
    }

    /// <summary>
    /// Returning Complete tells Unity IAP the transaction is finished at once, before the server
    /// answers; the server is told the m_orderNum from the latest SetPayMessage, not anything read
    /// from e.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Singleton<PostMgr>.GetInst().AppleRecharegeSuccess(m_orderNum, ResolverAppleRecharegeSuccess);
        return PurchaseProcessingResult.Complete;
    }


    void ResolverAppleRecharegeSuccess(JsonData json)
    {
        // int.Parse throws if the code text is not an integer; any non-zero code counts as a
        // failed server confirmation.
        if (int.Parse(json.TryParse("code")) != 0)
        {
            OpenOrCloseWaitWindow(false);
            MonoSingleton<OpenURL_H5>.GetInst().Show();
            Debug.LogError("ResolverAppleRecharegeSuccess Error!");
            return;
        }
        m_ApplePayTimer = false;
        OpenOrCloseWaitWindow(false);
        MonoSingleton<OpenURL_H5>.GetInst().EvaluatingJavaScript_ApplePay(true);
    }


    void OnPurchase(string productId)
    {
        if (!hasInit)
        {
            return;
        }
        controller.InitiatePurchase(productId);
    }


    /// <summary>
    /// Entry point for a payment: the order number is kept for ProcessPurchase, while payData
    /// selects the product.
    /// </summary>
    public void SetPayMessage(string orderNum,string payData)
    {
       
        m_orderNum = orderNum;
        m_payData = payData;
        ApplePayCoins(m_payData);

    }


    void ApplePayCoins(string payData)
    {
        string productId = GetProductId(payData);
        if (productId!="-1")
        {
            OpenOrCloseWaitWindow(true);
            MonoSingleton<OpenURL_H5>.GetInst().Hide();

            // The store purchase and the server post start together; neither waits for the other.
            OnPurchase(productId);
            Singleton<PostMgr>.GetInst().ApplePayCoins(payData, ResolerApplePayCoins);
            m_ApplePayTimer = true;
            m_currentWaitTime = 0;
        }
        else
        {
            Debug.LogError("payData is Error!");
        }

    }


    /// <summary>
    /// Maps an amount string to a product ID by exact match, e.g. "68" gives "9068"; any other
    /// text, including empty, gives "-1", which ApplePayCoins rejects with a log.
    /// </summary>
    string GetProductId(string payData)
    {
        switch (payData)
        {
            case "6":
                return "9006";
            case "18":
                return "9018";
            case "30":
                return "9030";
            case "68":
                return "9068";
            case "128":
                return "9128";
            case "198":
                return "9198";
            case "328":
                return "9328";
            case "648":
                return "9648";
            default:
                return "-1";
        }
    }


    void ResolerApplePayCoins(JsonData json)
    {
        if (int.Parse(json.TryParse("code")) != 0)
        {
            // Only an error is acted on here; a zero code leaves the flow waiting for the store
            // callbacks.
            MonoSingleton<CommonTips>.GetInst().ShowTips(json.TryParse("message"), true);
            return;
        }
    }

    /// <summary>
    /// Opens or closes the one top-layer window named here, so every path that opened it has to
    /// close it.
    /// </summary>
    void OpenOrCloseWaitWindow(bool isOpen)
    {
        if (isOpen)
        {
            MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("ApplePayCoinsWaitWidow", UILAYER.TOP);
        }
        else
        {
            MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("ApplePayCoinsWaitWidow", UILAYER.TOP);
        }
    }
}
