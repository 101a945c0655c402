using Rect = UnityEngine.Rect;
using System;

namespace GALVENO.WSANative.IAPStore
{
	/// <summary>
	/// An unfulfilled consumable product.
	/// </summary>
	public class WSAUnfulfilledConsumable
	{
		#region Fields/Properties

		/// <summary>
		/// Gets or sets the offer identifier of the product.
		/// </summary>
		/// <value>The offer identifier.</value>
		public string OfferId { get; set; }

		/// <summary>
		/// Gets or sets the product identifier.
		/// </summary>
		/// <value>The product identifier.</value>
		public string ProductId { get; set; }
		
		/// <summary>
		/// Gets or sets the purchase transaction identifier.
		/// </summary>
		/// <value>The transaction identifier.</value>
		public Guid TransactionId { get; set; }

		#endregion
	}
}
