using Rect = UnityEngine.Rect;
using System;

namespace GALVENO.WSANative.Tile
{
	/// <summary>
	/// Tile data to be used to configure a tile.
	/// </summary>
	public class WSATileData
	{
		#region Fields/Properties
		
		/// <summary>
		/// Gets or sets the URI of the Square 310x310 logo.
		/// </summary>
		/// <value>The square310x310 logo.</value>
		public Uri Square310x310Logo { get; set; }

		/// <summary>
		/// Gets or sets the URI of the Square 44x44 logo.
		/// </summary>
		/// <value>The square44x44 logo.</value>
		public Uri Square44x44Logo { get; set; }

		/// <summary>
		/// Gets or sets the URI of the Square 71x71 logo.
		/// </summary>
		/// <value>The square71x71 logo.</value>
		public Uri Square71x71Logo { get; set; }
		
		/// <summary>
		/// Gets or sets the URI of the Wide 310x150 logo.
		/// </summary>
		/// <value>The Wide310x150 logo.</value>
		public Uri Wide310x150Logo { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to show the name on square 310x310 logo.
		/// </summary>
		/// <value><c>true</c> if show name on square310x310 logo; otherwise, <c>false</c>.</value>
		public bool ShowNameOnSquare310x310Logo { get; set; }
		
		/// <summary>
		/// Gets or sets a value indicating whether to show name on wide 310x150 logo.
		/// </summary>
		/// <value><c>true</c> if show name on wide310x150 logo; otherwise, <c>false</c>.</value>
		public bool ShowNameOnWide310x150Logo { get; set; }
		
		#endregion
	}
}
