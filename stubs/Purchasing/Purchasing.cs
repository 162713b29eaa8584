// Stand-in for the Unity IAP billing service (no real store; only a test may open one).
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
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IExtensionProvider
    {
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
        void InitiatePurchase(Product InProduct);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> mProductIds = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule InModule)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string InId, ProductType InType)
        {
            mProductIds.Add(InId);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }

        public Product WithID(string InId)
        {
            return System.Array.Find(all, InProduct => InProduct.definition.id == InId);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        private static Dictionary<string, decimal> sTestPrices;
        private static string sTestCurrency;
        private static bool sTestPaid;

        /// <summary>
        /// Tests only: opens the store with these prices (by product id, missing ones cost 0) in InCurrency;
        /// InPaid decides whether purchases are paid from now on.
        /// </summary>
        public static void OpenStoreForTest(IDictionary<string, decimal> InPrices, string InCurrency, bool InPaid)
        {
            sTestPrices = new Dictionary<string, decimal>(InPrices);
            sTestCurrency = InCurrency;
            sTestPaid = InPaid;
        }

        /// <summary>
        /// Tests only: makes the store unavailable again.
        /// </summary>
        public static void CloseStoreForTest()
        {
            sTestPrices = null;
            sTestPaid = false;
        }

        /// <summary>
        /// Answers the listener on the next frame.
        /// </summary>
        public static void Initialize(IStoreListener InListener, ConfigurationBuilder InBuilder)
        {
            if (sTestPrices == null)
            {
                EngineHost.Post(() => InListener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable));
                return;
            }
            Product[] tProducts = new Product[InBuilder.mProductIds.Count];
            for (int i = 0; i < tProducts.Length; i++)
            {
                decimal tPrice;
                sTestPrices.TryGetValue(InBuilder.mProductIds[i], out tPrice);
                tProducts[i] = new Product();
                tProducts[i].definition.id = InBuilder.mProductIds[i];
                tProducts[i].metadata.localizedPrice = tPrice;
                tProducts[i].metadata.isoCurrencyCode = sTestCurrency;
            }
            TestStore tStore = new TestStore(InListener, tProducts);
            EngineHost.Post(() => InListener.OnInitialized(tStore, tStore));
        }

        private class TestStore : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener mListener;

            public ProductCollection products { get; } = new ProductCollection();

            public TestStore(IStoreListener InListener, Product[] InProducts)
            {
                mListener = InListener;
                products.all = InProducts;
            }

            public void InitiatePurchase(Product InProduct)
            {
                if (sTestPaid)
                {
                    // The result is ignored here; Unity IAP keeps a purchase answered Pending open
                    // until it is confirmed.
                    EngineHost.Post(() => mListener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = InProduct }));
                }
                else
                {
                    EngineHost.Post(() => mListener.OnPurchaseFailed(InProduct, PurchaseFailureReason.PaymentDeclined));
                }
            }
        }
    }
}
