namespace GALVENO.WSANative.Advertising
{
	/// <summary>
	/// Available banner ad provider types.
	/// </summary>
    public enum WSABannerAdType
	{
		/// <summary>
		/// Banner ad network.
		/// </summary>
		AdDuplex,
		Microsoft
	}
}
