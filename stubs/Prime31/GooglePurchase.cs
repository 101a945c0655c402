// Stand-in for Prime31's GooglePurchase (plugin not available): a purchase as the Google store reports it.
public class GooglePurchase
{
    public string productId { get; internal set; }
    public string orderId { get; internal set; }
    public string purchaseToken { get; internal set; }
    public string originalJson { get; internal set; }
    public string signature { get; internal set; }

    public override string ToString()
    {
        return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseToken: {2}", productId, orderId, purchaseToken);
    }
}
