/*
 * After the base completion, a response whose ErrorCode is "query_error" makes the purchase
 * service run its callback with the stored transaction id.
 */
using Guilds.Parsing;

public class PaymentServiceCallWP : PaymentServiceCall{
    public PaymentServiceCallWP(IServiceContainer container) : base(container) { }
    protected override void OnLoaderComplete(RequestLoader loader) {
        base.OnLoaderComplete(loader);
        var serviceData = new ServiceData(_receivedData);
        if (serviceData.ErrorCode == "query_error") {
            _container.Use<IInAppPurchase>().PurchaseCallback(transactionId);
        }
    }
}
