namespace GALVENO.WSANative.IAPStore
{
	/// <summary>
	/// Defines the values that specify the result of a purchase
	/// operation.
	/// </summary>
    public enum WSAPurchaseResultStatus
	{
		/// <summary>
		/// Result of a purchase.
		/// </summary>
		AlreadyPurchased,
		NotFulfilled,
		NotPurchased,
		Succeeded
	}
}
