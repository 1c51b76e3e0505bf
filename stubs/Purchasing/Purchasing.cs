// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that sets up the added products with fake prices and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
        DeveloperUser
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        Dictionary<string, string> GetProductJSONDictionary();
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
        public decimal localizedPrice;
        public string localizedDescription;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase;
        public string receipt;
    }

    public class ProductCollection
    {
        public Product[] all;

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// OnInitialized runs here before Initialize returns; with Unity IAP it comes later, once
        /// the store answers.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            FakeStore store = new FakeStore(listener, builder);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// Test-only hook: nothing in the game or the example sets it. A receipt must be given
    /// before the store is set up (Purchaser's Awake).
    /// </summary>
    public static class BillingStandIn
    {
        public static bool ApproveNextPurchase;
        internal static readonly Dictionary<string, string> receipts = new Dictionary<string, string>();
        internal static readonly HashSet<string> subscriptions = new HashSet<string>();

        public static void GiveReceipt(string productId, string receipt, bool subscription = false)
        {
            receipts[productId] = receipt;
            if (subscription)
                subscriptions.Add(productId);
        }
    }

    sealed class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        public FakeStore(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            products = new ProductCollection { all = builder.products.ConvertAll(d =>
            {
                string receipt;
                BillingStandIn.receipts.TryGetValue(d.id, out receipt);
                bool subscription = d.type == ProductType.Subscription || BillingStandIn.subscriptions.Contains(d.id);
                // Every product costs $0.99 here, whatever price the store would list.
                return new Product
                {
                    definition = d,
                    availableToPurchase = true,
                    receipt = receipt,
                    metadata = new ProductMetadata { localizedPriceString = "$0.99", localizedPrice = 0.99m, localizedDescription = subscription ? "Fake subscription" : "Fake product" }
                };
            }).ToArray() };
        }

        public void InitiatePurchase(Product product)
        {
            if (BillingStandIn.ApproveNextPurchase)
            {
                BillingStandIn.ApproveNextPurchase = false;
                // The result of ProcessPurchase is ignored here; Unity IAP keeps a Pending
                // purchase until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(object)this;
        }

        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }

        public Dictionary<string, string> GetIntroductoryPriceDictionary()
        {
            return new Dictionary<string, string>();
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Restore always reports failure here and delivers no purchases.
            callback(false);
        }

        public Dictionary<string, string> GetProductJSONDictionary()
        {
            return new Dictionary<string, string>();
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator
    {
    }
}
