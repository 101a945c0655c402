// Stand-in for the Amazon IAP v2 plugin's request and response types (plugin not available).
using System.Collections.Generic;

namespace com.amazon.device.iap.cpt
{
    public class SkusInput
    {
        public List<string> Skus { get; set; } = new List<string>();
    }

    public class SkuInput
    {
        public string Sku { get; set; }

        public static SkuInput CreateFromDictionary(Dictionary<string, object> dictionary)
        {
            object sku;
            return new SkuInput { Sku = dictionary.TryGetValue("sku", out sku) ? sku as string : null };
        }
    }

    /// <summary>
    /// Only these four fields exist here; the plugin's product data also carries a description and
    /// an icon URL.
    /// </summary>
    public class ProductData
    {
        public string Sku { get; set; }
        public string ProductType { get; set; }
        public string Price { get; set; }
        public string Title { get; set; }
    }

    public class PurchaseReceipt
    {
        public string ReceiptId { get; set; }
        public string Sku { get; set; }
        public string ProductType { get; set; }
        public long PurchaseDate { get; set; }
        public long CancelDate { get; set; }

        public Dictionary<string, object> GetObjectDictionary()
        {
            return new Dictionary<string, object>
            {
                { "receiptId", ReceiptId },
                { "sku", Sku },
                { "productType", ProductType },
                { "purchaseDate", PurchaseDate },
                { "cancelDate", CancelDate },
            };
        }

        public override string ToString()
        {
            return string.Format("PurchaseReceipt sku: {0}, receiptId: {1}, productType: {2}", Sku, ReceiptId, ProductType);
        }
    }

    public class AmazonUserData
    {
        public string UserId { get; set; }
        public string Marketplace { get; set; }

        public override string ToString()
        {
            return string.Format("AmazonUserData userId: {0}, marketplace: {1}", UserId, Marketplace);
        }
    }

    public class GetUserDataResponse
    {
        public string RequestId { get; set; }
        public string Status { get; set; }
        public AmazonUserData AmazonUserData { get; set; }
    }

    public class GetProductDataResponse
    {
        public string RequestId { get; set; }
        public string Status { get; set; }
        public Dictionary<string, ProductData> ProductDataMap { get; set; }
        public List<string> UnavailableSkus { get; set; }
    }

    public class PurchaseResponse
    {
        public string RequestId { get; set; }
        public string Status { get; set; }
        public AmazonUserData AmazonUserData { get; set; }
        public PurchaseReceipt PurchaseReceipt { get; set; }
    }

    public class GetPurchaseUpdatesResponse
    {
        public string RequestId { get; set; }
        public string Status { get; set; }
        public AmazonUserData AmazonUserData { get; set; }
        public List<PurchaseReceipt> Receipts { get; set; }
    }
}
