/*
 * Lists the four sides a popup menu can be placed on.
 */
namespace GALVENO.WSANative.Dialogs
{
    public enum WSAPopupMenuPlacement
	{
		Above,
		Below,
		Left,
		Right
	}
}
