// Stand-in for Unity IAP (UnityEngine.Purchasing; no store here): the store initialises and every purchase fails (billing stand-in: unpaid).
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0,
        NoProductsAvailable = 1,
        AppNotKnown = 2
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0,
        ExistingPurchasePending = 1,
        ProductUnavailable = 2,
        SignatureInvalid = 3,
        UserCancelled = 4,
        PaymentDeclined = 5,
        DuplicateTransaction = 6,
        Unknown = 7
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// <summary>
    /// Only InitiatePurchase by product id exists here; Unity IAP's controller also exposes
    /// products and ConfirmPendingPurchase.
    /// </summary>
    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; private set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored and no store is chosen from them, unlike Unity IAP, where
            // the modules supply the store.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    /// <summary>Stand-in only (no Unity counterpart): what the store answers a purchase.</summary>
    public static class StoreStandIn
    {
        /// <summary>For tests only: when it returns true for a product id, the purchase succeeds (ProcessPurchase) instead of failing.</summary>
        public static Func<string, bool> TestPaid;
    }

    public static class UnityPurchasing
    {
        /// <summary>On the next frame the listener's OnInitialized gets the store controller.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener, builder.m_Products);
            EngineLoop.Post(() => listener.OnInitialized(controller, controller));
        }

        sealed class StoreController : IStoreController, IExtensionProvider
        {
            readonly IStoreListener m_Listener;
            readonly List<ProductDefinition> m_Products;
            int m_Transactions;

            internal StoreController(IStoreListener listener, List<ProductDefinition> products)
            {
                m_Listener = listener;
                m_Products = new List<ProductDefinition>(products);
            }

            /// <summary>
            /// On the next frame: OnPurchaseFailed(product, PaymentDeclined) (ProductUnavailable for an
            /// unknown id); ProcessPurchase only when StoreStandIn.TestPaid says the product is paid.
            /// </summary>
            public void InitiatePurchase(string productId)
            {
                ProductDefinition def = m_Products.Find(p => p.id == productId);
                Product product = new Product(def ?? new ProductDefinition(productId, ProductType.Consumable));
                EngineLoop.Post(() =>
                {
                    if (def == null)
                    {
                        m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                        return;
                    }
                    Func<string, bool> paid = StoreStandIn.TestPaid;
                    if (paid != null && paid(productId))
                    {
                        m_Transactions++;
                        product.transactionID = "standin-" + productId + "-" + m_Transactions;
                        product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
                        // The Complete or Pending result is ignored here; in Unity IAP, Pending
                        // leaves the transaction open until ConfirmPendingPurchase is called.
                        m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                        return;
                    }
                    m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }
        }
    }
}
