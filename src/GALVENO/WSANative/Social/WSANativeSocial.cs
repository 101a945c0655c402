using Rect = UnityEngine.Rect;

namespace GALVENO.WSANative.Social
{
	/// <summary>
	/// Social helper.
	/// </summary>
	public static class WSANativeSocial
	{	
		#region Public methods

		/// <summary>
		/// Show the app stores description page for a product.
		/// </summary>
		/// <param name="appId">App identifier.</param>
		public static void ShowAppStoreDescriptionPage(string appId)
		{}

		/// <summary>
		/// Show the app store review page for a product.
		/// </summary>
		/// <param name="appId">App identifier.</param>
		public static void ShowAppStoreReviewPage(string appId)
		{}

		/// <summary>
		/// Compose an email to the specified email address.
		/// </summary>
		/// <param name="emailAddress">Email address.</param>
		public static void ComposeEmail(string emailAddress)
		{}

		/// <summary>
		/// Share the specified title, description and content.
		/// </summary>
		/// <param name="title">Title.</param>
		/// <param name="description">Description.</param>
		/// <param name="content">Content.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static void Share<T>(string title, string description, T content)
		{}
		
		#endregion
	}
}
