/*
 * Handles a one-off in-app purchase and confirms it with the server. OnPurchaseClicked starts the
 * store purchase and clears m_CanPay, and ProcessPurchase or OnPurchaseFailed sets it back. A
 * successful purchase sends m_ApplePurchaseData to the server, whose answer shows either an error
 * tip or the completion window.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using LitJson;

public class ApplePurchaseManager : MonoBehaviour, IStoreListener
{

    [SerializeField]
    public List<string> m_ProductNames = new List<string>();

    public static ApplePurchaseManager instance; 

    IStoreController controller;
    bool hasInit = false;

    public bool m_CanPay { get; set; }
    public string m_ApplePurchaseData { get; set; }
    public int m_PurchaseId { get; set; }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        Init();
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
        hasInit = true;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < m_ProductNames.Count; i++)
        {
            // Products here are non-consumable, unlike the coin manager's, so the store treats
            // each as bought once.
            builder.AddProduct(m_ProductNames[i], ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
        m_CanPay = true;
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
        m_CanPay = true;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // m_CanPay is restored before the server answers, so a new purchase can start while
        // confirmation is still pending.
        m_CanPay = true;

        // Sends whatever a caller put in m_ApplePurchaseData; nothing in this class fills it.
        Singleton<PostMgr>.GetInst().ApplePaySuccess(m_ApplePurchaseData, ResolverApplPaySuccess);

        return PurchaseProcessingResult.Complete;
    }



    public void OnPurchaseClicked(string productId)
    {
        if (!hasInit)
        {
            return;
        }
        controller.InitiatePurchase(productId);
        // Set after InitiatePurchase; this method only reports the flag to callers and does not
        // check it itself.
        m_CanPay = false;
    }




    void ResolverApplPaySuccess(JsonData json)
    {
        if (int.Parse(json.TryParse("code")) != 0)
        {
            MonoSingleton<CommonTips>.GetInst().ShowTips(json.TryParse("message"), true);
            return;
        }
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayCompleteTipWindow", UILAYER.TOP);
    }
}
