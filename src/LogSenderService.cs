/*
 * Uploads a log as a compressed attachment in a web request and reports success or failure through
 * the optional done callback.
 */
using System;

using Network;

using Network.WebRequestBridge;


internal class LogSenderService : ServiceBase, ILogSenderService
{
	public void SendLogWithAttachment(string url, string attachment, Action<bool> done = null)
	{
		var zipService = Container.Use<IZipService>();
		var attachmentData = zipService.CompressString(attachment);
		var attachmentSize = attachmentData.Length;
		// The check uses the compressed size: above 102400 bytes (100 KiB) the log is replaced by
		// a compressed note giving the size and the limit, so a request is still sent.
		if (attachmentSize > 102400)
		{
			attachmentData = zipService.CompressString(string.Format("Zipped log files were not sent. Size was {0}. Limit {1} bytes", attachmentSize, 102400));
		}
		
		var attachments = new[] {	new HTTPPostBinaryData("at", attachmentData, "log.zip", "application/gzip")};
		// The timeout comes from config; no form variables or headers are added, only the
		// attachment field named at.
		var webRequest = Container.Use<IRequestFactory>().CreateWebRequest(url, Container.Use<IConfig>().RequestTimeout, new HTTPVariable[0], new HTTPRequest.URLRequestHeader[0], attachments);
		
		var loader = new RawLoader();
		loader.Load(webRequest, "vertica");
		// done receives true on completion and false on error; with no callback the outcome is
		// dropped.
		loader.OnComplete += x =>
		{
            if (done != null)
            {
                done(true);
            }
		};
		loader.OnError += x =>
		{
            if (done != null)
            {
                done(false);
            }
        };
	}
}
