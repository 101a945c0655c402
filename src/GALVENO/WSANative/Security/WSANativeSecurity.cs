using Rect = UnityEngine.Rect;

namespace GALVENO.WSANative.Security
{
    /// <summary>
    /// A security helper class.
    /// </summary>
    public static class WSANativeSecurity
    {
        #region Public methods

        /// <summary>
        /// Symmetric encryption with key and initialisation vector, with base 64 of encrypted data as output.
        /// </summary>
        /// <param name="key">A 16, 24 or 32 byte key.</param>
        /// <param name="iv">A 16 or 24 byte initialisation vector.</param>
        /// <param name="data">The data to encrypt.</param>
        /// <returns>The base 64 encoded string of the encrypted data.</returns>
        public static string SymmetricEncrypt(string key, string iv, string data)
        {
            // Outside the device build this returns an empty string whatever key, IV or data is
            // given.
            return string.Empty;
        }

        /// <summary>
        /// Symmetric decryption with key and initialisation vector, with base 64 of encrypted data as input
        /// </summary>
        /// <param name="key">A 16, 24 or 32 byte key.</param>
        /// <param name="iv">A 16 or 24 byte initialisation vector.</param>
        /// <param name="data">The base64 string of the encrypted data.</param>
        /// <returns>The decrypted data.</returns>
        public static string SymmetricDecrypt(string key, string iv, string data)
        {
            // Also always empty, so an encrypt and decrypt round trip off device gives an empty
            // string, not the input.
            return string.Empty;
        }

        /// <summary>
        /// Encode the specified data as Base64.
        /// </summary>
        /// <param name="data">The data to encode.</param>
        /// <returns>The Base64 string.</returns>
        public static string EncodeBase64(string data)
        {
            // Always empty off device, the same as the result of encoding an empty string.
            return string.Empty;
        }

        /// <summary>
        /// Decode the specified Base64 data.
        /// </summary>
        /// <param name="data">The data to decode.</param>
        /// <returns>The original string.</returns>
        public static string DecodeBase64(string data)
        {
            // Always empty off device, whatever Base64 text is passed in.
            return string.Empty;
        }

        #endregion
    }
}
