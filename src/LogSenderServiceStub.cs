/*
 * Log sender that only writes the target url to the debug log; it does not compress, send or
 * invoke done.
 */
using System;

using DebugLogs;


internal class LogSenderServiceStub : ServiceBase, ILogSenderService
{
    public void SendLogWithAttachment(string url, string attachment, Action<bool> done = null)
    {
        D.Log("Vertica", "Send attachment : " + url);
    }
}
