/*
 * Builds AJWebRequest objects: a full web request from url, timeout, form fields, headers and
 * binary data, a bare-url web request, and bundle requests by url and timeout with an optional
 * version, crc or both.
 */
using System.Collections.Generic;
using Network.WebRequestBridge;

namespace Network.WebRequestBridge
{
	public interface IRequestFactory : IServiceBase
	{
		AWebRequest		CreateWebRequest	( string url, float timeout, IEnumerable<IHTTPField> paramsArray, IEnumerable<HTTPRequest.URLRequestHeader> headers, IEnumerable<HTTPPostBinaryData> binaryData );

		AWebRequest		CreateWebRequest	( string url );
		AWebRequest		CreateBundleRequest	( string url, float timeout );
		AWebRequest		CreateBundleRequest ( string url, int version, float timeout ); 
		AWebRequest		CreateBundleRequest ( string url, string crc, float timeout );
		AWebRequest		CreateBundleRequest ( string url, int version, string crc, float timeout );
	}
}
