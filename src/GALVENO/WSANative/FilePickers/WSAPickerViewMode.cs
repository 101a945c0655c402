namespace GALVENO.WSANative.FilePickers
{
	/// <summary>
	/// Provides values that specify whether your app displays files in a mode
	/// list or a thumbnail view.
	/// </summary>
	public enum WSAPickerViewMode
	{
		/// <summary>
		/// List or thumbnail view.
		/// </summary>
		List,
		Thumbnail
	}
}
