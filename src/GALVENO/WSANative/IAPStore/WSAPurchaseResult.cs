using Rect = UnityEngine.Rect;
using System;

namespace GALVENO.WSANative.IAPStore
{
	/// <summary>
	/// Purchase result.
	/// </summary>
	public class WSAPurchaseResult
	{
		#region Fields/Properties

		/// <summary>
		/// Purchase result status (success/failure/cancelled).
		/// </summary>
		/// <value>The status.</value>
		public WSAPurchaseResultStatus Status { get; set; }

		/// <summary>
		/// Transaction identifier if successful.
		/// </summary>
		/// <value>The transaction identifier.</value>
		public Guid TransactionId { get; set; }

		/// <summary>
		/// Purchase receipt xml if successful.
		/// </summary>
		/// <value>The receipt xml.</value>
		public string ReceiptXml { get; set; }

		/// <summary>
		/// Id of the product offer successfully bought.
		/// </summary>
		/// <value>The offer identifier.</value>
		public string OfferId { get; set; }		

		#endregion
	}
}
