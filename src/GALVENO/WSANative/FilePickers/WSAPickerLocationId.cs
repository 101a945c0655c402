namespace GALVENO.WSANative.FilePickers
{
	/// <summary>
	/// Provides values that specify the start location where file and folder pickers
	/// look first for files to open or save.
	/// </summary>
    public enum WSAPickerLocationId
	{
		/// <summary>
		/// Folder where the picker opens first.
		/// </summary>
		DocumentsLibrary,
		ComputerFolder,
		Desktop,
		Downloads,
		HomeGroup,
		MusicLibrary,
		PicturesLibrary,
		VideosLibrary
	}
}
