using Rect = UnityEngine.Rect;
using System;
using System.IO;
using System.Collections.Generic;

namespace GALVENO.WSANative.FilePickers
{
	/// <summary>
	/// File picker.
	/// </summary>
	public static class WSANativeFilePicker
	{
		#region Public methods

		/// <summary>
		/// Pick a single file.
		/// </summary>
		/// <param name="commitButtonText">Text to show on commit button.</param>
		/// <param name="viewMode">View mode.</param>
		/// <param name="suggestedStartLocation">Suggested start location.</param>
		/// <param name="filters">Filters.</param>
		/// <param name="response">Response.</param>
		public static void PickSingleFile(string commitButtonText, WSAPickerViewMode viewMode, WSAPickerLocationId suggestedStartLocation, string[] filters, Action<WSAStorageFile> response)
		{}

		/// <summary>
		/// Create a save file.
		/// </summary>
		/// <param name="commitButtonText">Commit button text.</param>
		/// <param name="defaultFileExtension">Default file extension.</param>
		/// <param name="suggestedFileName">Suggested file name.</param>
		/// <param name="suggestedStartLocation">Suggested start location.</param>
		/// <param name="validFileTypes">Valid file types. Please see: http://msdn.microsoft.com/en-gb/library/windows/apps/hh701090.aspx for a list of valid file types/filters.</param>
		/// <param name="response">Response.</param>
		public static void PickSaveFile(string commitButtonText, string defaultFileExtension, string suggestedFileName, WSAPickerLocationId suggestedStartLocation, IList<KeyValuePair<string, IList<string>>> validFileTypes, Action<WSAStorageFile> response)
		{}

		#endregion
	}

	/// <summary>
	/// File storage wrapper.
	/// </summary>
	public class WSAStorageFile
	{
		#region Fields/Properties
		
		/// <summary>
		/// The date created.
		/// </summary>
		public DateTimeOffset DateCreated;

		/// <summary>
		/// The display name.
		/// </summary>
		public string DisplayName;

		/// <summary>
		/// The file type.
		/// </summary>
		public string FileType;

		/// <summary>
		/// The name.
		/// </summary>
		public string Name;

		/// <summary>
		/// The path.
		/// </summary>
		public string Path;

		/// <summary>
		/// The display type.
		/// </summary>
		public string DisplayType;
		
		/// <summary>
		/// Is available?
		/// </summary>
		public bool IsAvailable;

		#endregion

		#region Public methods
		
		/// <summary>
		/// Read the file bytes.
		/// </summary>
		/// <returns>The bytes.</returns>
		public byte[] ReadBytes()
		{
			// Outside the device build this always returns an empty array, never null, so callers
			// can test Length without a null check.
			return new byte[0];
		}

		/// <summary>
		/// Read the file text contents.
		/// </summary>
		/// <returns>The text.</returns>
		public string ReadText()
		{
			// Outside the device build the text is always empty, never null, so an empty result
			// here does not show that the file itself is empty.
			return string.Empty;
		}

		/// <summary>
		/// Writes the bytes to the file, overwriting the file if it exists.
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		public void WriteBytes(byte[] bytes)
		{}

		/// <summary>
		/// Writes the text to the file, overwriting the file if it exists.
		/// </summary>
		/// <param name="text">Text.</param>
		public void WriteText(string text)
		{}
		
		#endregion
	}
}
