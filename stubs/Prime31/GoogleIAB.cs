// Stand-in for Prime31's GoogleIAB (plugin not available): a local store that knows no products and takes no
// payment, so a purchase fails (purchaseFailedEvent). Only a test's own call (SetTestProduct,
// SetTestPurchasesSucceed) gives it products or lets purchases go through.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class GoogleIAB
{
    static readonly Dictionary<string, string> testPrices = new Dictionary<string, string>();
    static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
    static bool testPurchasesSucceed;
    static bool initialized;
    static bool logging;

    /// <summary>For tests only: the store lists this product at this price.</summary>
    public static void SetTestProduct(string productId, string price)
    {
        testPrices[productId] = price;
    }

    /// <summary>For tests only: purchases go through (unsigned) instead of failing.</summary>
    public static void SetTestPurchasesSucceed(bool succeed)
    {
        testPurchasesSucceed = succeed;
    }

    public static void enableLogging(bool shouldEnable)
    {
        logging = shouldEnable;
    }

    /// <summary>
    /// publicKey is ignored and billing is always reported as supported at once. Prime31's plugin
    /// passes the key on to verify purchase signatures and connects to Google Play billing before
    /// answering.
    /// </summary>
    public static void init(string publicKey)
    {
        initialized = true;
        Log("init");
        GoogleIABManager.RaiseBillingSupported();
    }

    public static void queryInventory(string[] skus)
    {
        if (!initialized)
        {
            GoogleIABManager.RaiseQueryInventoryFailed("Billing is not initialized");
            return;
        }
        var skuInfos = new List<GoogleSkuInfo>();
        foreach (var sku in skus)
        {
            string price;
            if (testPrices.TryGetValue(sku, out price))
            {
                skuInfos.Add(new GoogleSkuInfo { productId = sku, price = price });
            }
        }
        var purchases = new List<GooglePurchase>();
        foreach (var sku in skus)
        {
            GooglePurchase purchase;
            if (owned.TryGetValue(sku, out purchase))
            {
                purchases.Add(purchase);
            }
        }
        Log("queryInventory: " + skuInfos.Count + " of " + skus.Length + " products known, " + purchases.Count + " owned");
        GoogleIABManager.RaiseQueryInventorySucceeded(purchases, skuInfos);
    }

    /// <summary>
    /// No Google Play purchase screen opens here. The result events fire before purchaseProduct
    /// returns, and a completed purchase carries an empty signature instead of one from Google
    /// Play.
    /// </summary>
    public static void purchaseProduct(string sku)
    {
        Log("purchaseProduct " + sku);
        if (!initialized)
        {
            GoogleIABManager.RaisePurchaseFailed("Billing is not initialized");
            return;
        }
        if (!testPurchasesSucceed || !testPrices.ContainsKey(sku))
        {
            GoogleIABManager.RaisePurchaseFailed("Purchase of " + sku + " not completed: no payment was made (local store stand-in)");
            return;
        }
        if (owned.ContainsKey(sku))
        {
            GoogleIABManager.RaisePurchaseFailed("Item already owned: " + sku);
            return;
        }
        var purchase = new GooglePurchase
        {
            productId = sku,
            orderId = "TEST." + Guid.NewGuid().ToString("N"),
            purchaseToken = Guid.NewGuid().ToString("N"),
            signature = string.Empty,
        };
        purchase.originalJson = JsonSerializer.Serialize(new Dictionary<string, object>
        {
            { "orderId", purchase.orderId },
            { "productId", sku },
            { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
            { "purchaseState", 0 },
            { "purchaseToken", purchase.purchaseToken },
        });
        owned[sku] = purchase;
        GoogleIABManager.RaisePurchaseCompleteAwaitingVerification(purchase.originalJson, purchase.signature);
        GoogleIABManager.RaisePurchaseSucceeded(purchase);
    }

    /// <summary>
    /// Consuming only drops the item from the local owned table, and nothing reaches Google Play.
    /// </summary>
    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase;
        if (!owned.TryGetValue(sku, out purchase))
        {
            GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
            return;
        }
        owned.Remove(sku);
        GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
    }

    static void Log(string message)
    {
        if (logging)
        {
            Debug.Log("GoogleIAB: " + message);
        }
    }
}
