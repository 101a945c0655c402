using Rect = UnityEngine.Rect;
using System.Collections.Generic;

namespace GALVENO.WSANative.FileStorage
{
    /// <summary>
    /// Storage.
    /// </summary>
    public static class WSANativeStorage
    {
        #region Public methods
		
		/// <summary>
		/// Save the specified file to local cache.
		/// </summary>
		/// <param name="filename">Filename.</param>
		/// <param name="content">Content.</param>
		public static void SaveFile(string filename, string content)
		{}
		

		/// <summary>
		/// Load a file from local cache.
		/// </summary>
		/// <param name="filename">Filename.</param>
		public static string LoadFile(string filename)
		{
			// Always empty off device, even for a file just passed to SaveFile.
			return string.Empty;
		}

		/// <summary>
		/// Delete the file from local cache.
		/// </summary>
		/// <param name="filename">Filename.</param>
		public static void DeleteFile(string filename)
		{}

		/// <summary>
		/// Determine whether this file exists in local cache.
		/// </summary>
		/// <returns>Does file exist.</returns>
		/// <param name="filename">Filename.</param>
		public static bool DoesFileExist(string filename)
		{
			// Always false off device, so callers take their no-file path in the editor.
			return false;
		}
		
		/// <summary>
		/// Gets all files in local cache.
		/// </summary>
		/// <returns>All files.</returns>
		public static List<string> GetAllFiles()
		{
			// Returns a new empty list on each call, never null, so callers may change it.
			List<string> result = new List<string>();
			return result;
		}
		
        #endregion
    }
}
