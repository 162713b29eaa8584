/*
 * Wraps Unity IAP for consumable products built from the IapConfig table in the static config
 * database. Init registers each configured id as a product ID made of a fixed prefix plus the id,
 * then starts asynchronous store initialization. OnInitialized stores the controller, which is
 * what makes Initialized true and lets BuyProduct, GetProductPrice and the currency symbol work.
 * BuyProduct keeps one pending callback; ProcessPurchase calls it with the bought product,
 * OnPurchaseFailed calls it with null, and each clears it afterwards.
 */
using System;
using System.Collections.Generic;
using Framework.Tools;
using ThirdParty.Debug;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using WordTown.Manager;

public class IAPManger : Singleton<IAPManger>, IStoreListener
{
    /// <summary>
    /// 产品ID前缀
    /// </summary>
    private const string PRODUCT_PREFIX = "product";
    /// <summary>
    /// 商品控制器
    /// </summary>
    private IStoreController mStoreController;

    /// <summary>
    /// 由谁调用，购买的商品有哪个
    /// </summary>
    private Action<Product> mBuyProductCallback;

    public bool Initialized
    {
        // Stays false until OnInitialized runs, and stays false for good if initialization fails.
        get { return mStoreController != null; }
    }

    /// <summary>
    /// Holds "$" from Init until OnInitialized replaces it using the store's currency code.
    /// </summary>
    public string CurrencySymbol { get; private set; }

    /// <summary>
    /// 初始化支付
    /// </summary>
    public void Init()
    {
        //默认美元
        CurrencySymbol = "$";

        // Selects every IapConfig row whose id is greater than 0. A null result stops Init before
        // the store is touched, leaving Initialized false.
        SQLite3TableDataTmp.IapConfig[] iapConfigs = DataManager.Instance.SelectConfigArrayT<SQLite3TableDataTmp.IapConfig>(new[] { "id" }, new[] { ">" }, new object[] { 0 });
        if (iapConfigs == null)
        {
            Log.Error("Not find config!");
            return;
        }

        StandardPurchasingModule module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        for (int i = 0; i < iapConfigs.Length; i++)
        {
            // Every product is registered as consumable, so e.g. config id 12 becomes the product
            // ID "product12".
            builder.AddProduct(GetProductID(iapConfigs[i].id), UnityEngine.Purchasing.ProductType.Consumable);
        }

        // Returns before the store answers; the result arrives later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// 通过商品编号获取 产品ID
    /// </summary>
    /// <param name="pShopItemID"></param>
    /// <returns></returns>
    public static string GetProductID(int pShopItemID)
    {
        // The inverse of GetShopItemID: id 5 gives "product5".
        return PRODUCT_PREFIX + pShopItemID.ToString();
    }

    /// <summary>
    /// 通过产品ID 获取 商品编号
    /// </summary>
    /// <param name="pProductID"></param>
    /// <returns></returns>
    public static int GetShopItemID(string pProductID)
    {
        // Drops the first seven characters (the length of PRODUCT_PREFIX) without checking what
        // they are, so "product12" yields "12" and then 12. A string shorter than seven characters
        // makes Substring throw.
        return CommonMethod.TryParseInt(pProductID.Substring(PRODUCT_PREFIX.Length));
    }

    /// <summary>
    /// 购买产品
    /// </summary>
    /// <param name="pProductID"></param>
    public void BuyProduct(int pProductID, Action<Product> pBuyProductCallback)
    {
        // Both early-return paths report through the callback with null right away, so callers can
        // handle a purchase that never starts the same way as a failed one.
        if (!Initialized)
        {
            Log.Error("Purchasing is not initialized");
            if (pBuyProductCallback != null) pBuyProductCallback(null);
            return;
        }

        Product product = mStoreController.products.WithID(GetProductID(pProductID));
        if (product == null)
        {
            Log.Error("No product has id " + pProductID);
            if (pBuyProductCallback != null) pBuyProductCallback(null);
            return;
        }

        // Set only when a purchase actually starts, not on the early-return paths above.
        MonoSingleton<ADManager>.Instance.ignoreAdOnce = true;
        // Only one callback is kept: a second BuyProduct before the first purchase resolves
        // replaces the earlier callback, which is then never called.
        mBuyProductCallback = pBuyProductCallback;
        mStoreController.InitiatePurchase(product);
    }

    #region Callback
    /// <summary>
    /// 初始化成功
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="extensions"></param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mStoreController = controller;
        // Only the first product's currency code is used; with no products the symbol stays "$".
        if (mStoreController.products.all.Length > 0)
        {
            CurrencySymbol = GetCurrencySymbol(mStoreController.products.all[0].metadata.isoCurrencyCode);
        }
    }

    /// <summary>
    /// 初始化失败
    /// </summary>
    /// <param name="error"></param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Log.Error("Billing failed to initialize!");
        // Reasons other than the three listed get only the generic line above; mStoreController
        // stays null either way.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Log.Error("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Log.Error("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Log.Error("No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// 购买处理
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // The flag is set for every processed purchase, including ones that arrive with no pending
        // callback.
        DataManager.Instance.SetBool("IsPayUser", true);

        if (mBuyProductCallback != null)
        {
            mBuyProductCallback(e.purchasedProduct);
            // Cleared after the call so a later purchase event cannot invoke the same callback
            // twice.
            mBuyProductCallback = null;
        }

        // Complete tells the store the purchase is finished, even when no callback was waiting.
        return PurchaseProcessingResult.Complete;
    }

    private string GetCurrencySymbol(string pCurrencyCode)
    {
        // The table is rebuilt on every call and maps ISO currency codes to display symbols, e.g.
        // "EUR" to "€" and "GBP" to "£".
        Dictionary<string, string> currency = new Dictionary<string, string>
        {
            {"AED", "د.إ.\u200F"},
            {"AFN", "؋ "},
            {"ALL", "Lek"},
            {"AMD", "դր."},
            {"ARS", "$"},
            {"AUD", "$"},
            {"AZN", "man."},
            {"BAM", "KM"},
            {"BDT", "৳"},
            {"BGN", "лв."},
            {"BHD", "د.ب.\u200F "},
            {"BND", "$"},
            {"BOB", "$b"},
            {"BRL", "R$"},
            {"BYR", "р."},
            {"BZD", "BZ$"},
            {"CAD", "$"},
            {"CHF", "fr."},
            {"CLP", "$"},
            {"CNY", "¥"},
            {"COP", "$"},
            {"CRC", "₡"},
            {"CSD", "Din."},
            {"CZK", "Kč"},
            {"DKK", "kr."},
            {"DOP", "RD$"},
            {"DZD", "DZD"},
            {"EEK", "kr"},
            {"EGP", "ج.م.\u200F "},
            {"ETB", "ETB"},
            {"EUR", "€"},
            {"GBP", "£"},
            {"GEL", "Lari"},
            {"GTQ", "Q"},
            {"HKD", "$"},
            {"HNL", "L."},
            {"HRK", "kn"},
            {"HUF", "Ft"},
            {"IDR", "Rp"},
            {"ILS", "₪"},
            {"INR", "रु"},
            {"IQD", "د.ع.\u200F "},
            {"IRR", "ريال "},
            {"ISK", "kr."},
            {"JMD", "J$"},
            {"JOD", "د.ا.\u200F "},
            {"JPY", "¥"},
            {"KES", "S"},
            {"KGS", "сом"},
            {"KHR", "៛"},
            {"KRW", "₩"},
            {"KWD", "د.ك.\u200F "},
            {"KZT", "Т"},
            {"LAK", "₭"},
            {"LBP", "ل.ل.\u200F "},
            {"LKR", "රු."},
            {"LTL", "Lt"},
            {"LVL", "Ls"},
            {"LYD", "د.ل.\u200F "},
            {"MAD", "د.م.\u200F "},
            {"MKD", "ден."},
            {"MNT", "₮"},
            {"MOP", "$"},
            {"MVR", "ރ."},
            {"MXN", "$"},
            {"MYR", "RM"},
            {"NIO", "N"},
            {"NOK", "kr"},
            {"NPR", "रु"},
            {"NZD", "$"},
            {"OMR", "ر.ع.\u200F "},
            {"PAB", "B/."},
            {"PEN", "S/."},
            {"PHP", "PhP"},
            {"PKR", "Rs"},
            {"PLN", "zł"},
            {"PYG", "Gs"},
            {"QAR", "ر.ق.\u200F "},
            {"RON", "lei"},
            {"RSD", "Din."},
            {"RUB", "р."},
            {"RWF", "RWF"},
            {"SAR", "ر.س.\u200F "},
            {"SEK", "kr"},
            {"SGD", "$"},
            {"SYP", "ل.س.\u200F "},
            {"THB", "฿"},
            {"TJS", "т.р."},
            {"TMT", "m."},
            {"TND", "د.ت.\u200F "},
            {"TRY", "TL"},
            {"TTD", "TT$"},
            {"TWD", "NT$"},
            {"UAH", "₴"},
            {"USD", "$"},
            {"UYU", "$U"},
            {"UZS", "so'm"},
            {"VEF", "Bs. F."},
            {"VND", "₫"},
            {"XOF", "XOF"},
            {"YER", "ر.ي.\u200F "},
            {"ZAR", "R"},
            {"ZWL", "Z$"}
        };

        string result;
        if (currency.TryGetValue(pCurrencyCode, out result))
        {
            Log.Info("Code : " + pCurrencyCode + " Result: " + result);
            return result;
        }
        else
        {
            Log.Info("Code : " + pCurrencyCode + " Result: not found!");
        }
        // Codes missing from the table fall back to "$"; e.g. "XYZ" logs not found and returns
        // "$".
        return "$";
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Log.Info("Purchase failed: " + i.definition.id + ".  Reason：" + p.ToString());
        // The pending callback gets null, the same signal BuyProduct sends when it cannot start a
        // purchase.
        if (mBuyProductCallback != null)
        {
            mBuyProductCallback(null);
            mBuyProductCallback = null;
        }
    }

    public float GetProductPrice(int pProductID)
    {
        // Call only once Initialized is true, because mStoreController is used here without a
        // check.
        Product product = mStoreController.products.WithID(GetProductID(pProductID));
        if (product == null)
        {
            Log.Error("No product has id " + pProductID);
            return 0;
        }

        // The store's decimal localized price is narrowed to float; an unknown id returns 0
        // instead.
        return (float)product.metadata.localizedPrice;
    }
    #endregion
}
