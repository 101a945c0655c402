using System;
using System.Collections.Generic;
using Utils;

/// <summary>
/// InAppPurchase ios part
/// </summary>
public class InAppPurchaseIOS : InAppPurchase
{
    /// <summary>
    /// Both endings are stripped from price strings in GetIAPPrice.
    /// </summary>
    public const string EN_PRICE_ENDING = ",00";
    public const string RU_PRICE_ENDING = ".00";

    /// <summary>
    /// Price data
    /// </summary>
    private readonly Dictionary<string, string> _priceData = new Dictionary<string, string>();

    public InAppPurchaseIOS()
    {

    }

    /// <summary>
    /// Notify about successful purchase
    /// </summary>
    /// <param name="receipt">Receipt string</param>
    /// <param name="transactionId">Transaction id</param>
    private void _purchaseAccepted(string receipt, string transactionId)
    {

    }

    /// <summary>
    /// Close store
    /// </summary>
    private void _storeClose()
    {

    }

    /// <summary>
    /// Init store
    /// </summary>
    /// <param name="productIdentifiers">Product ids</param>
    /// <param name="count">Count</param>
    private void _init(string[] productIdentifiers, int count)
    {

    }

    /// <summary>
    /// Buy product
    /// </summary>
    /// <param name="productId">Product id</param>
    private void _storeBuy(string productId)
    {

    }

    /// <summary>
    /// Init plugin
    /// </summary>
    /// <param name="products">Products table</param>
    /// <param name="packs">Packs definition</param>
    public override void Init(ProductsTableDefinition products, PacksDefinition packs = null)
    {
        // The count passed to _init always equals the array length.
        string[] list = (new List<string>(products.StoreIds)).ToArray();
        _init(list, list.Length);
    }

    /// <summary>
    /// Get product price
    /// </summary>
    /// <param name="productId">Product id</param>
    /// <param name="calcDiscounts">Is it needed to calculate discounts?</param>
    /// <returns>Price string</returns>
    public override string GetIAPPrice(string productId, bool calcDiscounts = true)
    {
        string price;

        if (!_priceData.TryGetValue(productId, out price))
            return "N/A";

        // Only the last ",00" is handled, then the last ".00". For example, "4.00 $" becomes "4
        // $", while "$4.99" is unchanged.
        price = RemoveString(price, EN_PRICE_ENDING);
        return RemoveString(price, RU_PRICE_ENDING); 
    }

    /// <summary>
    /// Does product info exist
    /// </summary>
    /// <param name="productId">Product id</param>
    /// <returns>True or false</returns>
    public override bool HasPrice(string productId)
    {
        return _priceData.ContainsKey(productId);
    }

    private string RemoveString(string value, string innerValue)
    {
        // innerValue is cut only when it ends the string or is followed by a non-digit. "9,00"
        // becomes "9" and "1 490,00 ₽" becomes "1 490 ₽", but "1,000" stays as it is, since a
        // digit follows ",00".
        int index = value.LastIndexOf(innerValue);

        if (index < 0 || index >= value.Length)
            return value;

        var result = value;

        if ((index + innerValue.Length) == value.Length)
        {
            result = value.Remove(index);
        }
        else if(!Char.IsNumber(value[index + innerValue.Length]))
        {
            result = value.Remove(index, innerValue.Length);
        }

        return result;
    }

    /// <summary>
    /// Buy product
    /// </summary>
    /// <param name="productId">Product id</param>
    public override void Buy(string productId, PricepointVO pricepoint = null)
    {
        DebugLogs.D.Log("InApp", "Request : " + productId);

        if (!string.IsNullOrEmpty(mLastProductId))
            return;

        mLastProductId= productId;

        _storeBuy(mLastProductId);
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

        mLastProductId = string.Empty;
        _storeClose();

        base.OnDispose();
    }

    /// <summary>
    /// Product buying cancel handler
    /// </summary>
    /// <param name="e">Event string</param>
    public void Canceled(string e)
    {
        DebugLogs.D.Log("InApp", "IAP Canceled : " + e);

        CallComplete();

        // A cancel reports completion like a failure, with no success, and unblocks Buy.
        mLastProductId = string.Empty;
    }

    /// <summary>
    /// Product buying success handler
    /// </summary>
    /// <param name="data">Response json data</param>
    public void Success(string data)
    {
        DebugLogs.D.Log("InApp", "IAP: Unity Success");

        // The payload must hold "receipt", "transaction-id" and "product-id". A missing key throws
        // before anything is stored.
        var dict = JsonUtils.Deserialize<Dictionary<string, string>>(data);
        var receipt = dict["receipt"];
        var transactionId = dict["transaction-id"];
        // The receipt is removed so that purchase_data carries only the remaining fields; the
        // receipt itself is stored and reported separately.
        dict.Remove("receipt");

        var purchase_data = Utils.JsonUtils.Serialize(dict, Newtonsoft.Json.Formatting.None);

        var productId = dict["product-id"];

        DebugLogs.D.Log("InApp", "IAP Success: _receipt=" + (!string.IsNullOrEmpty(receipt)) + ", _transactionId=" + transactionId + ", mLastProductId=" + mLastProductId);

        PlayerPreferences.StoreIapInfoIOS(receipt, transactionId, productId, purchase_data, Container);
        _purchaseAccepted(receipt, transactionId);

        CallSucceed(receipt, transactionId, mLastProductId, purchase_data);

        CallComplete();

        // Cleared after reporting, which unblocks Buy.
        mLastProductId = string.Empty;
    }

    /// <summary>
    /// Buy error handler
    /// </summary>
    /// <param name="e">Error message</param>
    public void Failed(string e)
    {
        DebugLogs.D.Log("InApp", "IAP Failed : " + e);

        CallComplete();

        mLastProductId = string.Empty;
    }

    /// <summary>
    /// Info call handler
    /// </summary>
    /// <param name="d">Data</param>
    public void OnIAPInfo(string d)
    {
        // A null argument throws, while a malformed string is only logged.
        if (d == null)
        {
            throw new System.ArgumentNullException("d");
        }

		DebugLogs.D.Log("InApp", "OnIAPInfo : " + d);

		// Expected format is "productId;price", e.g. "gems_100;$0.99". A price containing ';' is
		// rejected as bad info.
		var items = d.Split(';');

        if (items.Length != 2)
        {
            DebugLogs.D.LogError("InApp", "Bad IAP Info");
            return;
        }

        // A later entry for the same product overwrites the earlier price. CallLoaded fires once
        // per entry, not once per store.
        _priceData[items[0]] = items[1];
        CallLoaded();
    }
}
