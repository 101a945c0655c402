// Stand-in for the Amazon IAP v2 plugin's AmazonIapV2Impl (plugin not available): a local store that knows no
// products and takes no payment, so a purchase answers FAILED. Only a test's own call (SetTestProduct,
// SetTestPurchasesSucceed) gives it products or lets purchases go through. The user is the local test user.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
    public class AmazonIapV2Impl
    {
        static AmazonIapV2Impl instance;

        readonly Dictionary<string, string> testPrices = new Dictionary<string, string>();
        bool testPurchasesSucceed;
        int nextRequest;

        event Action<GetUserDataResponse> getUserDataResponse;
        event Action<GetProductDataResponse> getProductDataResponse;
        event Action<PurchaseResponse> purchaseResponse;
        event Action<GetPurchaseUpdatesResponse> getPurchaseUpdatesResponse;

        public static AmazonIapV2Impl Instance
        {
            get { return instance ?? (instance = new AmazonIapV2Impl()); }
        }

        /// <summary>For tests only: the store lists this product at this price.</summary>
        public static void SetTestProduct(string sku, string price)
        {
            Instance.testPrices[sku] = price;
        }

        /// <summary>For tests only: purchases of listed products go through instead of failing.</summary>
        public static void SetTestPurchasesSucceed(bool succeed)
        {
            Instance.testPurchasesSucceed = succeed;
        }

        /// <summary>
        /// Unlike the plugin, which returns a RequestOutput and answers later through the store,
        /// this stub returns nothing and calls the listener before returning; the user is always
        /// the local test user in marketplace "local".
        /// </summary>
        public void GetUserData()
        {
            var response = new GetUserDataResponse { RequestId = NextRequestId(), Status = "SUCCESSFUL", AmazonUserData = CurrentUser() };
            if (getUserDataResponse != null) getUserDataResponse(response);
        }

        public void GetProductData(SkusInput skusInput)
        {
            var response = new GetProductDataResponse
            {
                RequestId = NextRequestId(),
                Status = "SUCCESSFUL",
                ProductDataMap = new Dictionary<string, ProductData>(),
                UnavailableSkus = new List<string>(),
            };
            foreach (var sku in skusInput.Skus)
            {
                string price;
                if (testPrices.TryGetValue(sku, out price))
                {
                    // Every listed SKU comes back as a consumable titled by its own SKU, whatever
                    // a real store catalogue would say.
                    response.ProductDataMap[sku] = new ProductData { Sku = sku, Price = price, ProductType = "CONSUMABLE", Title = sku };
                }
                else
                {
                    response.UnavailableSkus.Add(sku);
                }
            }
            if (getProductDataResponse != null) getProductDataResponse(response);
        }

        public void Purchase(SkuInput skuInput)
        {
            var response = new PurchaseResponse { RequestId = NextRequestId(), AmazonUserData = CurrentUser() };
            if (testPurchasesSucceed && skuInput.Sku != null && testPrices.ContainsKey(skuInput.Sku))
            {
                response.Status = "SUCCESSFUL";
                response.PurchaseReceipt = new PurchaseReceipt
                {
                    ReceiptId = "TEST." + Guid.NewGuid().ToString("N"),
                    Sku = skuInput.Sku,
                    ProductType = "CONSUMABLE",
                    PurchaseDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                };
            }
            else
            {
                Debug.Log("AmazonIap: purchase of " + skuInput.Sku + " not completed: no payment was made (local store stand-in)");
                response.Status = "FAILED";
            }
            if (purchaseResponse != null) purchaseResponse(response);
        }

        public void AddGetUserDataResponseListener(Action<GetUserDataResponse> responseDelegate)
        {
            getUserDataResponse += responseDelegate;
        }

        public void RemoveGetUserDataResponseListener(Action<GetUserDataResponse> responseDelegate)
        {
            getUserDataResponse -= responseDelegate;
        }

        public void AddGetProductDataResponseListener(Action<GetProductDataResponse> responseDelegate)
        {
            getProductDataResponse += responseDelegate;
        }

        public void RemoveGetProductDataResponseListener(Action<GetProductDataResponse> responseDelegate)
        {
            getProductDataResponse -= responseDelegate;
        }

        public void AddPurchaseResponseListener(Action<PurchaseResponse> responseDelegate)
        {
            purchaseResponse += responseDelegate;
        }

        public void RemovePurchaseResponseListener(Action<PurchaseResponse> responseDelegate)
        {
            purchaseResponse -= responseDelegate;
        }

        /// <summary>
        /// Listeners added here are never called, since this stub has no GetPurchaseUpdates.
        /// </summary>
        public void AddGetPurchaseUpdatesResponseListener(Action<GetPurchaseUpdatesResponse> responseDelegate)
        {
            getPurchaseUpdatesResponse += responseDelegate;
        }

        public void RemoveGetPurchaseUpdatesResponseListener(Action<GetPurchaseUpdatesResponse> responseDelegate)
        {
            getPurchaseUpdatesResponse -= responseDelegate;
        }

        /// <summary>
        /// Request ids here are a count from 1 per instance, not ids issued by the store.
        /// </summary>
        string NextRequestId()
        {
            return (++nextRequest).ToString();
        }

        static AmazonUserData CurrentUser()
        {
            return new AmazonUserData { UserId = TestUser.Id, Marketplace = "local" };
        }
    }
}
