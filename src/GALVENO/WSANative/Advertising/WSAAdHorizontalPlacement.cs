namespace GALVENO.WSANative.Advertising
{
	/// <summary>
	/// Available horizontal placements for the banner ad.
	/// </summary>
    public enum WSAAdHorizontalPlacement
	{
		/// <summary>
		/// Horizontal anchor for the banner.
		/// </summary>
		Left,
		Right,
		Centre
	}
}
