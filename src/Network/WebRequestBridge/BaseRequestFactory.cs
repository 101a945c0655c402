using System.Collections.Generic;

namespace Network.WebRequestBridge
{
	/// <summary>
	/// Common part of the request factories: the chosen web client and the proxy switch. Bundle
	/// overloads without a version or CRC go to the full one.
	/// </summary>
	public abstract class BaseRequestFactory : ServiceBase, IRequestFactory
	{
		/// <summary>
		/// Switched on when the main scene is prepared. WWW goes through the system's proxy settings by
		/// itself, so the factories keep the flag only.
		/// </summary>
		public static bool UseProxy { get; set; }

		public static WebRequests CurrentWebClient { get; private set; }

		/// <summary>
		/// Called when the config switches the web client; the container registers the matching
		/// factory on the next start of the main scene.
		/// </summary>
		public static void Reinit(WebRequests webClient)
		{
			CurrentWebClient = webClient;
		}

		public abstract AWebRequest CreateWebRequest(string url, float timeout, IEnumerable<IHTTPField> paramsArray, IEnumerable<HTTPRequest.URLRequestHeader> headers, IEnumerable<HTTPPostBinaryData> binaryData);

		public AWebRequest CreateWebRequest(string url)
		{
			return CreateWebRequest(url, 0, null, null, null);
		}

		public AWebRequest CreateBundleRequest(string url, float timeout)
		{
			return CreateBundleRequest(url, 0, null, timeout);
		}

		public AWebRequest CreateBundleRequest(string url, int version, float timeout)
		{
			return CreateBundleRequest(url, version, null, timeout);
		}

		public AWebRequest CreateBundleRequest(string url, string crc, float timeout)
		{
			return CreateBundleRequest(url, 0, crc, timeout);
		}

		public abstract AWebRequest CreateBundleRequest(string url, int version, string crc, float timeout);
	}
}
