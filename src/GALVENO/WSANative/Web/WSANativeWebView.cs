using Rect = UnityEngine.Rect;
using System;
using UnityEngine;

namespace GALVENO.WSANative.Web
{
    /// <summary>
    /// Web view.
    /// </summary>
	public static class WSANativeWebView
	{
		#region Fields/Properties

		/// <summary>
		/// Set this action to handle the navigation starting event.
		/// </summary>
		/// <value>The navigation starting.</value>
		public static Action<Uri> NavigationStarting { get; set; }
		
		/// <summary>
		/// Set this action to handle the unviewable content identified.
		/// </summary>
		/// <value>The unviewable content identified.</value>
		public static Action<Uri, Uri> UnviewableContentIdentified { get; set; }
		
		/// <summary>
		/// Set this action to handle the DOM content loaded event.
		/// </summary>
		/// <value>The DOM content loaded.</value>
		public static Action<Uri> DOMContentLoaded { get; set; }
		
		#endregion

        #region Public methods
		
		/// <summary>
		/// Initialise a web view at the specified position and size.
		/// </summary>
		/// <param name="x">The starting x value.</param>
		/// <param name="y">The starting y value.</param>
		/// <param name="width">The width value.</param>
		/// <param name="height">The height value.</param>
		/// <param name="uri">The initial path to navigate to.</param>
		public static void Create(int x, int y, int width, int height, Uri uri)
		{}

		/// <summary>
		/// Destroy the web view.
		/// </summary>
		public static void Destroy()
		{}

		/// <summary>
		/// Navigate to the specified URI.
		/// </summary>
		/// <param name="uri">The URI to navigate to.</param>
		public static void Navigate(Uri uri)
		{}

		#endregion
        
	}
}
