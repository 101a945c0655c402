namespace GALVENO.WSANative.Advertising
{
	/// <summary>
	/// Available vertical placements for the banner ad.
	/// Maps to VerticalAlignment:
	/// Top = Top
	/// Bottom = Bottom 
	/// Centre = Stretch
	/// </summary>
    public enum WSAAdVerticalPlacement
	{
		/// <summary>
		/// Vertical anchor for the banner.
		/// </summary>
		Top,
		Bottom,
		Centre
	}
}
