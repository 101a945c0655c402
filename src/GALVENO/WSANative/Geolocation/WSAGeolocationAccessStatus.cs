namespace GALVENO.WSANative.Geolocation
{
	/// <summary>
    /// Provides values that specify whether the user has permission to share location
    /// information in your app.
	/// </summary>
    public enum WSAGeolocationAccessStatus
	{
		/// <summary>
		/// Whether location access is granted.
		/// </summary>
		Unspecified,
		Allowed,
		Denied
	}
}
