using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;

/// <summary>
/// InAppPurchase android part
/// </summary>
public class InAppPurchaseAndroid : InAppPurchase
{
    /// <summary>
    /// Products SKU array
    /// </summary>
    private string[] _skus;
    private Dictionary<string, string> _prices = new Dictionary<string, string>();

    public InAppPurchaseAndroid()
    {

    }

    /// <summary>
    /// Init plugin
    /// </summary>
    /// <param name="products">Products table</param>
    /// <param name="packs">Packs definition</param>
    public override void Init(ProductsTableDefinition products, PacksDefinition packs = null)
    {
        // Default key; replaced below only for the Android build type. The chosen key goes to
        // GoogleIAB.init.
        var publicKey = "YOUR_DEFAULT_GOOGLE_PLAY_PUBLIC_KEY";
        var TEST_PUBLIC_KEY = string.Empty;
        if (this.Use<IConfig>().BuildTypeId == BuildType.Android)
        {
            publicKey = "YOUR_ANDROID_GOOGLE_PLAY_PUBLIC_KEY";
        }
        // Copied so it can be passed to queryInventory once billing is reported as supported.
        _skus = new List<string>(products.StoreIds).ToArray();

        foreach (var sku in _skus)
        {
            // Only builds a log line, with each SKU prefixed by five spaces.
            TEST_PUBLIC_KEY = TEST_PUBLIC_KEY + "     " + sku;
        }
        DebugLogs.D.Log("InApp", "INIT GPLAY IAB " + TEST_PUBLIC_KEY);
        GoogleIAB.enableLogging(this.Use<IConfig>().PluginsDebugLogging);
        GoogleIAB.init(publicKey);
    }

    /// <summary>
    /// Get product price
    /// </summary>
    /// <param name="productId">Product id</param>
    /// <param name="calcDiscounts">Is it needed to calculate discounts?</param>
    /// <returns>Price string</returns>
    public override string GetIAPPrice(string productId, bool calcDiscounts = true)
    {
        if (!_prices.ContainsKey(productId))
            return "N/A";

        return _prices[productId];
    }

    /// <summary>
    /// Buy product
    /// </summary>
    /// <param name="productId">Product id</param>
    public override void Buy(string productId, PricepointVO pricepoint = null)
    {
        DebugLogs.D.Log("InApp", "Request : " + productId);

        // Only one purchase runs at a time. mLastProductId is cleared only by the success and
        // failure handlers and on dispose, so if neither callback arrives, later Buy calls are
        // ignored until dispose.
        if (!string.IsNullOrEmpty(mLastProductId))
            return;

        mLastProductId = productId;

        GoogleIAB.purchaseProduct(productId);
    }

    /// <summary>
    /// Does product info exist
    /// </summary>
    /// <param name="productId">Product id</param>
    /// <returns>True or false</returns>
    public override bool HasPrice(string productId)
    {
        return _prices.ContainsKey(productId);
    }

    /// <summary>
    /// Notify about successful purchase
    /// </summary>
    /// <param name="data">Response data</param>
    public override void PurchaseCallback(string data)
    {

    }

    /// <summary>
    /// On dispose handler
    /// </summary>
    protected override void OnDispose()
    {
        DebugLogs.D.Log("InApp", "Store Close");

        // Cleared so that a Buy still pending when the store closes does not block the next one.
        mLastProductId = string.Empty;

        base.OnDispose();
    }

    /// <summary>
    /// On enable handler
    /// </summary>
    void OnEnable()
    {
        // Listen to all events
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        // Each += needs its matching -= in OnDisable. These events are static, so a missed removal
        // keeps calling this instance after it is disabled, and subscribing twice runs a handler
        // twice.
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// On disable handler
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Billing supported event handler
    /// </summary>
    void billingSupportedEvent()
    {
        DebugLogs.D.Log("InApp", "billingSupportedEvent");

        // This is the only place prices are requested. When billing is not supported, no prices
        // load and CallLoaded is never called.
        GoogleIAB.queryInventory(_skus);
    }

    /// <summary>
    /// Billing not supported event handler
    /// </summary>
    /// <param name="error">Error string</param>
    void billingNotSupportedEvent(string error)
    {
        DebugLogs.D.Log("InApp", "billingNotSupportedEvent: " + error);
    }

    /// <summary>
    /// Query inventory success event handler
    /// </summary>
    /// <param name="purchases">Purchases list</param>
    /// <param name="skus">Skus list</param>
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        DebugLogs.D.Log("InApp", string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));

        // The dictionary is replaced, not merged. A product missing from this query loses its
        // earlier price, and GetIAPPrice then returns "N/A".
        _prices = new Dictionary<string, string>();

        foreach (var sku in skus)
        {
            var price = sku.price;
            DebugLogs.D.Log("Purchase", price);
            // Cuts the fraction from rouble prices, e.g. "149,00 руб." becomes "149 руб.". A comma
            // at position 0 is left alone.
            if (sku.price.Contains("руб") && sku.price.IndexOf(',') > 0)
            {
                price = sku.price.Substring(0, sku.price.IndexOf(','));
                price += " руб.";
            }
            // The check reads the raw sku.price, while price may already have been shortened
            // above.
            if(Use<IConfig>().TaxHack && sku.price.Contains("₽"))
            {
                // Example: "1 299,00 ₽" with a no-break space gives "1299". 1.18 × 1299 = 1532.82,
                // shown as "1532.82 ₽" with the current culture's decimal separator. int.Parse
                // throws if any other separator is left between the digits.
                price = price.Replace("\u00A0", string.Empty).Split(new char[] { ',', '.' }).First();
                DebugLogs.D.Log("InApp", "str:" + price);
                var temp = 1.18 * int.Parse(price);
                price = string.Format("{0:F2} ₽", temp);
            }
            // Add throws if the query returns the same productId twice.
            _prices.Add(sku.productId, price);
        }

        // Purchases still owned are replayed as new successes, so each is stored, consumed and
        // reported before CallLoaded.
        foreach (var purchase in purchases)
        {
            purchaseSucceededEvent(purchase);
        }

        CallLoaded();
    }

    /// <summary>
    /// Query inventory fail event handler
    /// </summary>
    /// <param name="error">Error string</param>
    void queryInventoryFailedEvent(string error)
    {
        DebugLogs.D.Log("InApp", "queryInventoryFailedEvent: " + error);
    }

    /// <summary>
    /// Handler
    /// </summary>
    /// <param name="purchaseData">Data</param>
    /// <param name="signature">Signed data</param>
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        DebugLogs.D.Log("InApp", "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
    }

    /// <summary>
    /// Purchase success handler
    /// </summary>
    /// <param name="purchase">Purchase data</param>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        DebugLogs.D.Log("InApp", "purchaseSucceededEvent: " + purchase);

        // Each quote in originalJson becomes \" so that the whole JSON text nests as the string
        // value of "data".
        var formatData = "{\"data\":\"" + purchase.originalJson.Replace("\"", "\\\"") + "\", \"signature\":\"" + purchase.signature + "\"}";

        // The receipt is stored before the product is consumed and the success is reported, so it
        // is kept even if a later step throws.
        PlayerPreferences.StoreIapInfo(formatData, Container);

        DebugLogs.D.Log("InApp", purchase.ToString());

        // Consuming lets the same product be bought again. The result only reaches the consume
        // handlers, which just log it.
        GoogleIAB.consumeProduct(purchase.productId);

        CallSucceed(formatData, string.Empty, purchase.productId, string.Empty);

        CallComplete();

        // Cleared last, so Buy stays blocked until the success has been reported.
        mLastProductId = string.Empty;

    }

    /// <summary>
    /// Purchase fail handler
    /// </summary>
    /// <param name="error">Error message</param>
    void purchaseFailedEvent(string error)
    {
        DebugLogs.D.Log("InApp", "purchaseFailedEvent: " + error);

        // A failure still reports completion and unblocks Buy.
        CallComplete();

        mLastProductId = string.Empty;
    }

    /// <summary>
    /// Consume purchase success handler
    /// </summary>
    /// <param name="purchase">Purchase data</param>
    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        DebugLogs.D.Log("InApp", "consumePurchaseSucceededEvent: " + purchase);
    }

    /// <summary>
    /// Consume fail event handler
    /// </summary>
    /// <param name="error">Error message</param>
    void consumePurchaseFailedEvent(string error)
    {
        DebugLogs.D.Log("InApp", "consumePurchaseFailedEvent: " + error);
    }
}
