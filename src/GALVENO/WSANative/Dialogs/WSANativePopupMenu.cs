using Rect = UnityEngine.Rect;
using System;
using System.Collections.Generic;

namespace GALVENO.WSANative.Dialogs
{
	/// <summary>
	/// Popup menu.
	/// </summary>
	public static class WSANativePopupMenu
	{
		#region Public methods
		
		/// <summary>
		/// Show a popup menu.
		/// </summary>
		/// <param name="xPos">The x position of the popup (between 0 and 1).</param>
		/// <param name="yPos">The y position of the popup (between 0 and 1).</param>
		/// <param name="commands">The commands to display.</param>
		/// <param name="placement">The placement of the popup, take into account xPos and yPos.</param>
		/// <param name="response">Response.</param>
		public static void ShowPopupMenu(double xPos, double yPos, List<WSADialogCommand> commands, WSAPopupMenuPlacement placement, Action<WSADialogResult> response)
		{}
		
		#endregion
	}
}
