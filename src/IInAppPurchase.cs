/*
 * In-app purchase contract. Init takes the product table and an optional pack table, and Buy takes
 * a product id with an optional price point. Prices are queried per product with discounts on by
 * default, and three events report the results.
 */
using System;

public interface IInAppPurchase : IServiceBase
{
	event Action mOnOperationComplete;

	event Action<string, string, string, string> mOnOperationSucceed;

	event Action OnIapInfoLoaded;

	void UnsubscribeCallbacks();

	void Init(ProductsTableDefinition products, PacksDefinition packs = null);

	void Buy(string productId, PricepointVO pricepoint = null);

	bool HasPrice(string productId);

	string GetIAPPrice(string productId, bool calcDiscounts = true);

	void PurchaseCallback(string data);
}
