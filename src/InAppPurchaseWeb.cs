/*
 * Handles purchases in a web page. Prices come from the product table, optionally with an active
 * pack's discount. Buy opens a purchase through Application.ExternalCall and records the product
 * and pricepoint. The page reports back through PurchaseCallback, which routes to Success or
 * Failed. Both read and then clear that recorded state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using DebugLogs;
using Utils;

using Newtonsoft.Json;


public class InAppPurchaseWeb : InAppPurchase 
{
	/// <summary>
	/// Price type used when no discount applies.
	/// </summary>
	public 	const 	string 			 	PRICE_TYPE_WITHOUT_ANY_DISCOUNT = "100";

	private 		ProductsTableDefinition mProducts;

	private PacksDefinition mPacks;

	private PricepointVO mLastPricepoint;

	/// <summary>
	/// Registers this component as the shared InAppPurchase instance when it wakes.
	/// </summary>
	public void Awake() 
	{
		InAppPurchase.Instance = this;
	}

	protected override void OnDispose()
	{
		mLastProductId = string.Empty;
		mLastPricepoint = null;
		base.OnDispose();
	}

	public override void Init(ProductsTableDefinition _products, PacksDefinition _packs = null) 
	{
		mProducts = _products;
		mPacks = _packs;
	}

	public override string GetIAPPrice(string _productId, bool _calcDiscounts = true)
	{
		var fbp = mProducts.GetFbProduct(_productId);
		if (fbp == null)
			return "N/A";

		var ptype = PRICE_TYPE_WITHOUT_ANY_DISCOUNT;
		if (_calcDiscounts)
		{
			// The pack is chosen by player level, and its price type is used only if it has a
			// discount for this product's type id.
			var pack = mPacks.GetActivePack(Locator.Player.Level);

			if (pack != null && pack.HasDiscountFor(fbp.TypeId))
			{
				ptype = pack.GetPriceTypeFor(fbp.TypeId);
			}
		}

		return fbp.GetPrice(ptype);		
	}

	public override string GetIAPPricepointPrice(string _productId, PricepointVO _pricepoint) 
	{
		var fbp = mProducts.GetFbProduct(_productId);
		if (fbp == null) return "N/A";

		if ( ! fbp.HasPrice(_pricepoint.Currency)) return "N/A";

		return fbp.GetPrice(_pricepoint.Currency, _pricepoint.PayerAmount);
	}

	public override void Buy(string _productId, PricepointVO _pricepoint = null) 
	{
		D.Log("InApp", "Request : " + _productId);
		
		if (!string.IsNullOrEmpty(mLastProductId)) {
			// prevent any new purchases while current one in progress
			return;
		}
		
		var fbp = mProducts.GetFbProduct(_productId);
		if (fbp == null) return;
		
		mLastProductId = _productId;
		mLastPricepoint = _pricepoint;
		
		// The URL's {$currency} placeholder is filled with the pricepoint's currency, or with the
		// user's currency (or its default) when there is no pricepoint.
		var purl = fbp.Url.Replace("{$currency}", _pricepoint == null ? Container.Use<ISocialManager>().Currency.UserCurrencyOrDefault : _pricepoint.Currency);

		if (_pricepoint != null) {
			purl = purl.Replace("{$value}", _pricepoint.PayerAmount.ToString());
		}
		
		D.Log("InApp", "ExternalCall PurchaseItem " + purl);
		GuiManager.I.Screen.ExitFullScreen();
		
		if (_pricepoint == null) {
			Application.ExternalCall("PurchaseItem", purl);
		} else {
			Application.ExternalCall("PurchaseItem", purl, _pricepoint.PricepointId);
		}
	}

	public override bool HasPrice(string _productId) 
	{
		var fbp = mProducts.GetFbProduct(_productId);
		if (fbp == null) return false;
		
		// A product counts as priced if it has a price in the user's currency or in USD.
		return fbp.HasPrice(Container.Use<ISocialManager>().Currency.UserCurrency) || fbp.HasPrice(InAppPurchase.USD_CURRENCY);
	}

	public override void PurchaseCallback(string _data) 
	{
		D.Log("InApp", "> PurchaseCallback: " + _data);
		var data = JsonUtils.Deserialize<Dictionary<string, object>>(_data);
		
		// Missing data or a missing status key is treated as "failed".
		string status = data != null && data.ContainsKey("status") ? data["status"].ToString() : "failed";
		
		if (status == "completed")
		{
			Success(data);
		}
		else
		{
			Failed(_data);
		}
	}

	void Success(Dictionary<string, object> _data)
	{
		var fbp = mProducts.GetFbProduct(mLastProductId);
		
		_data["link_id"] = Use<ISocialUser>().FacebookId;
		_data["product_code"] = fbp.TypeId;
		// Stored as a string so the (string) cast passed to CallSucceed succeeds.
		_data["payment_id"] = _data["payment_id"].ToString();
		
		if (mLastPricepoint != null)
		{
			_data["currency"] = mLastPricepoint.Currency;
			_data["payer_amount"] = mLastPricepoint.PayerAmount;
		}
		
		var receipt = JsonUtils.Serialize(_data, Newtonsoft.Json.Formatting.None);	
		
		D.Log("InApp", "> PurchaseSuccessReceipt: " + receipt);

		PlayerPreferences.StoreIapInfo(receipt, Container);

		var pdata = JsonUtils.Serialize(_data, Newtonsoft.Json.Formatting.None);	
		
		CallSucceed(receipt, (string)_data["payment_id"], mLastProductId, pdata);
		CallComplete();

		mLastProductId = string.Empty;
		mLastPricepoint = null;
	}

	// Failed during the client processing pipeline. 
	void Failed(string _msg) 
	{
		D.Log("InApp", "IAP Failed : " + _msg);
		// Clearing both fields lets Buy accept the next purchase.
		CallComplete();
		mLastProductId = string.Empty;
		mLastPricepoint = null;
	}
}
