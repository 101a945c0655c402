/*
 * Bridges the game's purchase flow to the Amazon IAP v2 plugin, where every request is answered
 * later through listeners. Init asks for product data and user data; the product response fills
 * mPrices and raises the loaded callback, and the user response sets mUserId. Buy sends one
 * purchase at a time, guarded by mLastProductId. The purchase response then either serializes and
 * stores the receipt and raises succeed and complete, or only raises complete. Listeners are
 * attached in OnEnable, so responses arriving while the component is disabled are not handled.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using com.amazon.device.iap.cpt;
using DebugLogs;
using Utils;


public class InAppPurchaseAmazon : InAppPurchase 
{
	/// <summary>
	/// Set only by onUserGot; it is sent with each purchase request and added to each successful
	/// receipt, and stays empty until a user data response with user data arrives.
	/// </summary>
	string						mUserId = string.Empty;
	
	/// <summary>
	/// Maps sku to display price; HasPrice is false and GetIAPPrice returns "N/A" for every sku
	/// until a successful product data response fills it.
	/// </summary>
	Dictionary<string, string> 	mPrices = new Dictionary<string, string>() ;

	static Dictionary<string, int>	sGems;

	static Dictionary<string, int>	sCoins;

	public override void Init(ProductsTableDefinition _products, PacksDefinition _packs = null) 
	{
		var skus = new SkusInput();

		skus.Skus = new List<string>(_products.StoreIds);
				
		D.Log("InAPP", "Init amazon iap :  " + skus.Skus.Count);
		foreach(var sku in _products.StoreIds)
			D.Log("InAPP", " product " + sku);

		// Both calls only start requests; their results come back later through
		// onProductDataResponse and onUserGot.
		AmazonIapV2Impl.Instance.GetProductData(skus);
		AmazonIapV2Impl.Instance.GetUserData();
	}

	public override string GetIAPPrice(string _productId, bool _calcDiscounts = true) 
	{
		D.Log("InAPP", "_productId = " + _productId);
		if (!mPrices.ContainsKey(_productId)) {
			return "N/A";
		}

		return mPrices[_productId];
	}

	public override void Buy(string _productId, PricepointVO _pricepoint = null) 
	{
		Debug.Log("Request : " + _productId);
				
		// mLastProductId is cleared only by onPurchaseOK, purchaseFailedEvent and
		// onPurchaseNotSupported, so a new Buy is ignored until one of them runs.
		if (!string.IsNullOrEmpty(mLastProductId)) {
			// prevent any new purchases while current one in progress
			return;
		}
		mLastProductId = _productId;
		
		var dict = new Dictionary<string, object>();
		dict.Add("sku", _productId);
		// If the user data response has not arrived yet, an empty user id is sent.
		dict.Add("user_id", mUserId);
				
		var input = SkuInput.CreateFromDictionary(dict);

		AmazonIapV2Impl.Instance.Purchase(input);
	}

	void CreateProductQuery(string productId) 
	{
		var skus = new SkusInput();
		skus.Skus.Add(productId);

		AmazonIapV2Impl.Instance.GetProductData(skus);
	}
	
	public override bool HasPrice(string _productId) 
	{
		return mPrices.ContainsKey(_productId);
	}
	
	public override void PurchaseCallback(string _data) 
	{}

	void OnEnable() 
	{
		AmazonIapV2Impl.Instance.AddGetUserDataResponseListener(onUserGot);

		AmazonIapV2Impl.Instance.AddPurchaseResponseListener(onPurchase);	
		AmazonIapV2Impl.Instance.AddGetPurchaseUpdatesResponseListener(onPurchaseUpdate);

		AmazonIapV2Impl.Instance.AddGetProductDataResponseListener(onProductDataResponse);
	}

	void OnDisable() 
	{
		AmazonIapV2Impl.Instance.RemoveGetUserDataResponseListener(onUserGot);

		AmazonIapV2Impl.Instance.RemovePurchaseResponseListener(onPurchase);	
		AmazonIapV2Impl.Instance.RemoveGetPurchaseUpdatesResponseListener(onPurchaseUpdate);
		
		AmazonIapV2Impl.Instance.RemoveGetProductDataResponseListener(onProductDataResponse);
	}
	
	//Data Query Response
	void onProductDataResponse(GetProductDataResponse productDataResponse) 
	{
		Debug.Log("Product data responce to request : " + productDataResponse.RequestId);
		Debug.Log("Product data responce to request  status: " + productDataResponse.Status);
		
		var status = productDataResponse.Status;
		// Any status other than these three is ignored without calling back.
		switch (status) {
		    case "SUCCESSFUL":
			    productDataOK(productDataResponse.ProductDataMap, productDataResponse.UnavailableSkus);
			    break;
		    case "NOT_SUPPORTED":
			    productDataNotSupported(productDataResponse.RequestId);
			    break;
		    case "FAILED":
			    productDataFail(productDataResponse.RequestId);
			    break;
		}
	}
	
	private void productDataOK(Dictionary<string, ProductData> available, List<string> unavailable) 
	{		
		Debug.Log(string.Format("------------------- Amazon onProductDataResponse. total skus: {0}, unavailable: {1}", available.Count.ToString(), unavailable.Count.ToString()));
		
		// A fresh dictionary replaces the old one, so prices from earlier responses are dropped
		// rather than merged.
		mPrices = new Dictionary<string, string>();
		
		foreach(var p in available) 
		{					
			var pr = p.Value;
			var priceStr = pr.Price;

			// Ruble prices are cut at the first comma and given a fixed suffix; for example "75,00
			// руб." becomes "75 руб.".
			if (pr.Price.Contains("руб") && pr.Price.IndexOf(',') > 0) 
			{
				priceStr = pr.Price.Substring(0, pr.Price.IndexOf(','));
				priceStr += " руб.";
			}

			mPrices.Add(pr.Sku, priceStr);
		}
		// Raised only after every available sku has a price.
		CallLoaded();
	}
	
	private void productDataFail(string id) 
	{	
		Debug.LogWarning("Amazon inventory querying failed : " + id);
	}
	
	private void productDataNotSupported(string id) 
	{
		Debug.LogWarning("Amazon inventory query not supported : " + id);
	}
	
	//Purchase Response
	void onPurchase(PurchaseResponse purchaseResponse) 
	{
		Debug.Log("Purchase data responce to request : " + purchaseResponse.RequestId + "; status :" + purchaseResponse.Status);

		var status = purchaseResponse.Status;
		switch (status) 
		{
		    case "SUCCESSFUL":
			    onPurchaseOK(purchaseResponse.PurchaseReceipt, purchaseResponse.RequestId);
			    break;
		    case "NOT_SUPPORTED":
			    onPurchaseNotSupported(purchaseResponse.PurchaseReceipt);
			    break;
				case "FAILED":
				purchaseFailedEvent(purchaseResponse.PurchaseReceipt);
				break;
		}
	}
	
	private void onPurchaseOK(PurchaseReceipt _purchase, string requestId) 
	{
		Debug.Log("------------------ Amazon onPurchase: " + _purchase);
		
		var dict = _purchase.GetObjectDictionary();
		// The user id is added to the receipt fields before serializing, so the stored and
		// reported receipt carries it.
		dict.Add("userId", mUserId);

		string receipt = JsonUtils.Serialize(dict, Newtonsoft.Json.Formatting.None);
		
		// The receipt is saved before the success callbacks run.
		PlayerPreferences.StoreIapInfo(receipt, Container);
		
		CallSucceed(receipt, requestId, _purchase.Sku, string.Empty);
		CallComplete();
		
		// Cleared last, so Buy accepts a new purchase only after the callbacks have run.
		mLastProductId = string.Empty;
	}
	
	//Purchase Failed Event
	private void purchaseFailedEvent (PurchaseReceipt _receipt) 
	{
		if (_receipt == null) {
			Debug.Log("purchaseFailedEvent: " + _receipt);
		}
		else {
			Debug.Log("purchaseFailedEvent: " + _receipt.ProductType);
		}
		
		CallComplete();

		mLastProductId = string.Empty;
	}
	
	//Purchase Updates
	private void onPurchaseUpdate(GetPurchaseUpdatesResponse updateEvent) 
	{
		string uId = updateEvent.AmazonUserData.UserId;
		int purchaseCount = updateEvent.Receipts.Count;
		// Only logs the user and receipt count; the receipts are not processed here.
		Debug.LogError(string.Format("User = {0}; count = {1} ", uId, purchaseCount));
	}
	
	//Product Type Unsupported
	private void onPurchaseNotSupported (PurchaseReceipt _receipt) 
	{
		Debug.Log("purchaseNotSupportedEvent: " + _receipt.ProductType);
		
		CallComplete();

		mLastProductId = string.Empty;
	}
	
	//User Data Response
	private void onUserGot(GetUserDataResponse _event) 
	{
		Debug.Log("---------------------   Amazon user data : " + _event.AmazonUserData);
		// Without user data, mUserId keeps its previous value.
		if (_event.AmazonUserData == null) 
			return;
			
		mUserId = _event.AmazonUserData.UserId;
		Debug.Log("---------------------   Amazon user got: " + mUserId);
	}
}
