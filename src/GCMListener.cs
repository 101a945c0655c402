/*
 * Defines event argument types that carry either a received message text, or a registration id
 * together with an error string.
 */
using System;

public class GCMMessageReceivedArgs : EventArgs
{
	public GCMMessageReceivedArgs(string _message)
	{
		Message = _message;
	}

	public string Message { get; private set; }
}

public class GCMRegistrationResultArgs : EventArgs
{
	public GCMRegistrationResultArgs(string _regId, string _error)
	{
		RegId = _regId;
		Error = _error;
	}

	public string RegId { get; private set; }

	public string Error { get; private set; }
}
