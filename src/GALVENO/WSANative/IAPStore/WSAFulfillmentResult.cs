namespace GALVENO.WSANative.IAPStore
{
	/// <summary>
	/// Defines the values that specify the result of a
	/// fulfillment operation.
	/// </summary>
    public enum WSAFulfillmentResult
	{
		/// <summary>
		/// Result of fulfilling a purchase; only Succeeded means it was consumed.
		/// </summary>
		NothingToFulfill,
		PurchasePending,
		PurchaseReverted,
		ServerError,
		Succeeded
	}
}
