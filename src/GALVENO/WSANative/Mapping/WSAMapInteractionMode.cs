namespace GALVENO.WSANative.Mapping
{
	/// <summary>
    /// Provides values that specify the interaction options that are available in
    /// the string that the MapControl.PanInteractionMode property contains.
	/// </summary>
    public enum WSAMapInteractionMode
	{
		/// <summary>
		/// How far the user can pan the map.
		/// </summary>
		Disabled,
		GestureOnly,
        GestureAndControl
	}
}
