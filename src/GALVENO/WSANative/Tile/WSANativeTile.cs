using Rect = UnityEngine.Rect;
using System;
using System.Collections.Generic;

namespace GALVENO.WSANative.Tile
{
	/// <summary>
	/// Tile.
	/// </summary>
	public static class WSANativeTile
	{
		#region Public methods

		/// <summary>
		/// Create a secondary tile.
		/// </summary>
		/// <param name="tileId">Tile identifier.</param>
		/// <param name="displayName">Display name.</param>
		/// <param name="Square150x150Logo">Square150x150 logo.</param>
		/// <param name="ShowNameOnSquare150x150Logo">If set to <c>true</c> show name on square150x150 logo.</param>
		/// <param name="additionalTilesSizes">Additional tiles sizes.</param>
		public static void CreateSecondaryTile(string tileId, string displayName, Uri Square150x150Logo, bool ShowNameOnSquare150x150Logo, WSATileData additionalTilesSizes = null)
		{}

		/// <summary>
		/// Removes a secondary tile.
		/// </summary>
		/// <param name="tileId">Tile identifier.</param>
		public static void RemoveSecondaryTile(string tileId)
		{}
		
		/// <summary>
		/// Find all secondary tile identifiers.
		/// </summary>
		/// <returns>The all secondary tiles.</returns>
		public static IEnumerable<string> FindAllSecondaryTiles()
		{
			// Off device no tiles are ever found. The result is an empty list, never null, so
			// enumerating it yields nothing.
			IEnumerable<string> result = new List<string>();
			return result;
		}
		
		#endregion
	}
}
