using Rect = UnityEngine.Rect;
using System;
using System.Collections.Generic;

namespace GALVENO.WSANative.Web
{
    /// <summary>
    /// Web request.
    /// </summary>
    public static class WSANativeWebRequest
    {
        #region Public methods

        /// <summary>
        /// Perform a GET request and return result as a string.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="response">Response.</param>
        public static void GetString(string url, Action<bool, string> response)
        {}
        
        /// <summary>
        /// Perform a GET request and return result as bytes.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="response">Response.</param>
        public static void GetBytes(string url, Action<bool, byte[]> response)
        {}

        /// <summary>
        /// Perform a POST request and return result as a string.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="content">Content.</param>
        /// <param name="response">Response.</param>
        public static void PostReturnString(string url, Dictionary<string, string> content, Action<bool, string> response)
        {}

        /// <summary>
        /// Perform a POST request and return result as bytes.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="content">Content.</param>
        /// <param name="response">Response.</param>
        public static void PostReturnBytes(string url, Dictionary<string, string> content, Action<bool, byte[]> response)
        {}
        
        #endregion
    }
}
