// Stand-in for Prime31's GoogleSkuInfo (plugin not available): a product of the Google store and its price.
public class GoogleSkuInfo
{
    public string productId { get; internal set; }
    public string price { get; internal set; }

    public override string ToString()
    {
        return string.Format("<GoogleSkuInfo> productId: {0}, price: {1}", productId, price);
    }
}
