using Rect = UnityEngine.Rect;
using System;

namespace GALVENO.WSANative.IAPStore
{
	/// <summary>
	/// Represents an in-app purchase (IAP) product.
	/// </summary>
	public class WSAProduct
	{
		#region Fields/Properties

		/// <summary>
		/// Product Id.
		/// </summary>
		/// <value>The identifier.</value>
		public string Id { get; set; }
		
		/// <summary>
		/// Name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }
		
		/// <summary>
		/// Description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }

		/// <summary>
		/// Price with currency type included.
		/// </summary>
		/// <value>The price.</value>
		public string FormattedPrice { get; set; }

		/// <summary>
		/// Image URI.
		/// </summary>
		/// <value>The image URI.</value>
		public Uri ImageUri { get; set; }

		/// <summary>
		/// Type of the product.
		/// </summary>
		/// <value>The type of the product.</value>
		public string ProductType { get; set; }

		#endregion
	}
}
