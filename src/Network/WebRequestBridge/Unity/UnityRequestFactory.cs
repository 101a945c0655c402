/*
 * Creates the bridge's requests on top of the engine's WWW class: plain requests as WWWRequest and
 * bundle downloads as WWWBundleRequest, passing every argument straight through.
 */
using System.Collections.Generic;

namespace Network.WebRequestBridge.Unity
{
	/// <summary>
	/// Request factory over the engine's WWW.
	/// </summary>
	public class UnityRequestFactory : BaseRequestFactory
	{
		public override AWebRequest CreateWebRequest(string url, float timeout, IEnumerable<IHTTPField> paramsArray, IEnumerable<HTTPRequest.URLRequestHeader> headers, IEnumerable<HTTPPostBinaryData> binaryData)
		{
			return new WWWRequest(url, timeout, paramsArray, headers, binaryData);
		}

		/// <summary>
		/// The version and crc go to the bundle request as given.
		/// </summary>
		public override AWebRequest CreateBundleRequest(string url, int version, string crc, float timeout)
		{
			return new WWWBundleRequest(url, version, crc, timeout);
		}
	}
}
