using System.Collections.Generic;
using DebugLogs;
using Utils;


public class InAppPurchaseUnity : InAppPurchase 
{
	public override void Init(ProductsTableDefinition products, PacksDefinition packs = null) 
	{	
		NotImplemented();
	}

	public override void Buy(string productId, PricepointVO pricepoint = null) 
	{
		NotImplemented();
		// Success parses its argument as a JSON object with "receipt" and "transaction-id" keys.
		Success(productId);
	}
	
	public override bool HasPrice(string productId) 
	{
		NotImplemented();
		return true;
	}

	public override string GetIAPPrice(string productId, bool calcDiscounts = true) 
	{
		NotImplemented();
		return "9";
	}
	
	public override void PurchaseCallback(string data) 
	{
		NotImplemented();
	}

	void NotImplemented()
	{
		D.Log("InApp", "This method not implemented for Unity Editor");
	}

	void Success(string data)
	{
		D.Log("InApp", "IAP: Unity Success");
		
		var dict = JsonUtils.Deserialize<Dictionary<string, string>>(data);
		
		// The indexer throws KeyNotFoundException if either key is absent.
		var receipt = dict["receipt"];
		var tid = dict["transaction-id"];
		
		// The raw receipt is removed, so productReceipt holds only the remaining fields.
		dict.Remove("receipt");
		
		string productReceipt = JsonUtils.Serialize(dict, Newtonsoft.Json.Formatting.None);
		
		CallSucceed(receipt, tid, mLastProductId, productReceipt);
		CallComplete();

		mLastProductId = string.Empty;
	}
}
