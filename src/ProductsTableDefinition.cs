/*
 * Resolves product type ids to store product ids for the current build, and keeps costs and
 * web-store (fb) product data keyed by those store ids. ProductsTableDefinition.Parse picks the
 * service_id variant named by the build's pseudonym, then fills the three lookup tables. FBProduct
 * holds per-currency format strings plus numeric price tiers, and formats a tier in the user's
 * currency, converting from USD when the user's currency has a format but differs from the geo
 * currency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;

public class FBProduct {

  private const string URL_PROPERTY = "url";
  private const string PRICES_PROPERTY = "prices";
  private const string VALUE_PROPERTY = "value_string";
  private const string CURRENCY_PROPERTY = "currency";
  private string mUrl;
  /// <summary>
  /// Currency code to format string, used as the pattern for string.Format.
  /// </summary>
  private Dictionary<string, string> mPrices = new Dictionary<string, string>();
  /// <summary>
  /// Currency code to price type to amount; each listed currency gets an entry, empty when its
  /// price has no value object.
  /// </summary>
  private Dictionary<string, Dictionary<string, float>> mPriceValues = new Dictionary<string, Dictionary<string, float>>();

  public FBProduct(string typeId, AJSValue data) {
    TypeId = typeId;
    if(data.HasProperty(URL_PROPERTY)) {
      mUrl = data.GetProperty(URL_PROPERTY).ToString();
    }
    var prices = data.GetProperty(PRICES_PROPERTY).ToList();
    foreach (var price in prices) {
      string currency = price.GetProperty(CURRENCY_PROPERTY).ToString();
      mPrices[currency] = price.GetProperty(VALUE_PROPERTY).ToString();

      mPriceValues[currency] = new Dictionary<string, float>();
      if (price.HasProperty("value")) {
        var priceValues = price.GetProperty("value");
        foreach (var priceValueName in priceValues.GetPropertyNames()) {
          mPriceValues[currency][priceValueName] = (float)priceValues[priceValueName].AsNumber;
        }
      }
    }
  }

  public string TypeId { get; private set; }

  public string Url { 
    // The {$locale} placeholder is filled with the current language shortcut.
    get { return mUrl.Replace("{$locale}", Locale.Instance.CurrentLanguage.Shortcut); }
  }

  public bool HasPrice(string currency) {
    return mPrices.ContainsKey(currency);
  }

  public string GetPrice(string currency, float price) {
    string format = string.Empty;
    if (mPrices.ContainsKey(currency)) {
      format = mPrices[currency];
    }

    // The amount fills the format's {0} placeholder, if it has one; an unknown currency gives an
    // empty format and so an empty string.
    return string.Format(format, price);
  }

  public string GetPrice(string priceType) {
    var fbCurrency = SocialManager.Instance.Currency;
    if (fbCurrency.UserCurrency == fbCurrency.GeoCurrency && HasPrice(fbCurrency.UserCurrency)) {
      return GetPrice(fbCurrency.UserCurrency, mPriceValues[fbCurrency.UserCurrency][priceType]);
    } 

    if (HasPrice("USD")) {
      // Without a format for the user currency, the USD price is shown as it is.
      if (!HasPrice(fbCurrency.UserCurrency)) {
        return GetPrice("USD", mPriceValues["USD"][priceType]);
      }
      // The USD amount is scaled by UsdExchangeInverse and rounded to steps of 1/CurrencyOffset,
      // e.g. 4.99 × 30 × 100 = 14970, divided back to 149.7.
      float oChangedPrice = (UnityEngine.Mathf.Round(mPriceValues["USD"][priceType] * fbCurrency.UsdExchangeInverse * fbCurrency.CurrencyOffset) / fbCurrency.CurrencyOffset); 
      return GetPrice(fbCurrency.UserCurrency, oChangedPrice);
    }

    // Reached only when the user-currency branch doesn't apply and there is no USD format either.
    return "N/A";
  }
}

public class ProductsTableDefinition : BaseDefinition {
    private const string COST_PROPERTY_NAME = "cost";
    private const string FB_PROPERTY = "fb";
    private readonly Dictionary<string, string> _storeItems = new Dictionary<string, string>();
    private readonly Dictionary<string, float> _itemCost = new Dictionary<string, float>();
    private readonly Dictionary<string, FBProduct> _fBItems = new Dictionary<string, FBProduct>();
    
    /// <summary>
    /// Picks which key inside each item's service_id applies to the build; the current build type
    /// must be listed here, or Parse throws KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<BuildType, string> _pseudonyms = new Dictionary<BuildType, string> {
        {BuildType.iOS, "default"},
        {BuildType.iOSHD, "hd"},
        {BuildType.Android, "android"},
        {BuildType.Android_INT, "androidInt"},
        {BuildType.iOS_INT, "int"},
        {BuildType.iOS_INT_HD, "intHD"}, 
        {BuildType.Web, "default"},
        {BuildType.Wp, "wp"},
        {BuildType.Wp_INT, "wp"}, 
        {BuildType.Amazon, "amazon"}
    };

    public ProductsTableDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator) {
        Parse(hash);
    }

    public IEnumerable<string> StoreIds {
        get { return _storeItems.Values; }
    }

    public IEnumerable<string> ProductsIds {
        get { return _storeItems.Keys; }
    }

    public string this[string itemId] {
        get {
            // Unknown type ids give an empty string instead of throwing.
            return _storeItems.ContainsKey(itemId) ? _storeItems[itemId] : string.Empty;
        }
    }

    public string GetEventStrProductIAPPacks(string _itemId, string _prefix) {

        // Every "iap" in the id is replaced, e.g. "gem_iap_1" with prefix "ev" gives
        // "ev_gem_iap_pack_1".
        string productId = _prefix + "_" + _itemId.Replace("iap", "iap_pack");

        return productId;
    }

    public string GetEventStrProductIAP(string _itemId, string _prefix)
    {

        string productId = _prefix + "_" + _itemId;

        return productId;
    }

    public FBProduct GetFbProduct(string itemId) {
      return _fBItems.ContainsKey(itemId) ? _fBItems[itemId] : null;
    }

    private void Parse(AJSValue hash) {

        BuildType build = _defGenerator.BuildTypeId;
        var pseudonym = _pseudonyms[build];
        foreach (var key in hash.GetPropertyNames()) {
            var item = hash[key];
            if (item.HasProperty("service_id")) {
                _storeItems[key] = item["service_id"][pseudonym].AsString;
            }
            if (item.HasProperty(COST_PROPERTY_NAME)) {
                // Cost and fb data are keyed by the store id set just above, so an item with cost
                // or fb but no service_id throws KeyNotFoundException.
                _itemCost[_storeItems[key]] = (float)item[COST_PROPERTY_NAME].AsNumber;
            }
            if (item.HasProperty(FB_PROPERTY)) {
              // The FBProduct keeps the type key as its TypeId, while the table key is the store
              // id.
              _fBItems[_storeItems[key]] = new FBProduct(key, item.GetProperty(FB_PROPERTY));              
            }
        }
    }

    

    /// <summary>
    /// Null means no cost is configured, which callers can tell apart from a cost of 0.
    /// </summary>
    public float? GetItemCostByProductId(string productId) {
        float sCost = 0;
        if (_itemCost.TryGetValue(productId, out sCost)) {
            return sCost;
        }

        return null;
    }

    public float? GetItemCostByTypeId(string typeId) {
        string sKey;
        if (_storeItems.TryGetValue(typeId, out sKey)) {
            return GetItemCostByProductId(sKey);
        }

        return null;
    }

}
