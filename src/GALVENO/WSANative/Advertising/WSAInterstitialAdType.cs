namespace GALVENO.WSANative.Advertising
{
	/// <summary>
	/// Available interstitial ad provider types.
	/// </summary>
    public enum WSAInterstitialAdType
	{
		/// <summary>
		/// Interstitial ad network.
		/// </summary>
		Microsoft,
		Vungle
	}
}
