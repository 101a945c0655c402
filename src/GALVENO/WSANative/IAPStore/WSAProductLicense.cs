using Rect = UnityEngine.Rect;
using System;

namespace GALVENO.WSANative.IAPStore
{
	/// <summary>
	/// Information about a products license.
	/// </summary>
	public class WSAProductLicense
	{
		#region Fields/Properties
		
		/// <summary>
		/// Is product license active?
		/// </summary>
		/// <value><c>true</c> if this product license is active; otherwise, <c>false</c>.</value>
		public bool IsActive { get; set; }

		/// <summary>
		/// Is product license a trial license?
		/// </summary>
		/// <value><c>true</c> if this product license is trial; otherwise, <c>false</c>.</value>
		public bool IsTrial { get; set; }

		/// <summary>
		/// Is product license consumable?
		/// </summary>
		/// <value><c>true</c> if this product license is consumable; otherwise, <c>false</c>.</value>
		public bool IsConsumable { get; set; }

		/// <summary>
		/// Expiration date of the product license.
		/// </summary>
		/// <value>The expiration date.</value>
		public DateTimeOffset ExpirationDate { get; set; }

		#endregion
	}
}
