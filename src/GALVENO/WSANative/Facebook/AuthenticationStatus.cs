namespace GALVENO.WSANative.Facebook
{
	/// <summary>
	/// Contains the authentication result status.
	/// </summary>
    public enum AuthenticationStatus
	{
		/// <summary>
		/// Only Success means the user signed in.
		/// </summary>
		Success,
		UserCancel,
		ErrorHttp
	}
}
