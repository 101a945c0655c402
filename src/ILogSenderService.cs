/*
 * Sends a log with an attachment to a URL, optionally reporting success through a bool callback.
 */
using System;

public interface ILogSenderService : IServiceBase
{
	void SendLogWithAttachment(string url, string attachment, Action<bool> done = null);
}
