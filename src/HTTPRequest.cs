/*
 * Gathers named form fields and builds a web request from them through the container's request
 * factory, using the configured timeout. Subclasses can change the fields sent by overriding
 * FormParamsArray.
 */
using System.Collections.Generic;
using System.Net;
using Utils;
using Network.WebRequestBridge;

public class HTTPRequest
{
	public const string LB = "\r\n";
	public const string DD = "--";

	public class URLRequestHeader
	{
		public URLRequestHeader(HttpRequestHeader header, string value)
		{
			_headerType = header;
			_value = value;
		}
		public HttpRequestHeader _headerType;
		public string _value;
	}
	
	protected string _url;
	protected readonly IServiceContainer _container;
	readonly List<URLRequestHeader> _headers = new List<URLRequestHeader>();
	readonly List<IHTTPField> _requestFields = new List<IHTTPField>();
	readonly IEnumerable<HTTPPostBinaryData> _binaryData = new List<HTTPPostBinaryData>();
	
	public HTTPRequest(string url, Dictionary<string, string> args, IServiceContainer container)
	{
		_url = url;
		_container = container;
		// A null dictionary gives a request with no initial fields; each pair becomes a plain
		// string field.
		if (args != null)
		{
			foreach (KeyValuePair<string, string> arg in args)
			{
				_requestFields.Add(new HTTPVariable(arg.Key, arg.Value));
			}
		}
	}	

	public AWebRequest ToWebRequest()
	{
		DebugLogs.D.Log("Request", _url);
		var fieldsArray = FormParamsArray();
		return _container.Use<IRequestFactory>().CreateWebRequest(_url, _container.Use<IConfig>().RequestTimeout, fieldsArray, _headers, _binaryData);
	}
	
	protected virtual List<IHTTPField> FormParamsArray()
	{
		// Returns a new list, so callers cannot change the stored fields through it.
		var fields = new List<IHTTPField>();
		foreach (IHTTPField field in _requestFields)
		{
			fields.Add(field);
		}
		return fields;
	}

	/// <summary>
	/// Fields added before ToWebRequest are included in the request.
	/// </summary>
	public void AddField(IHTTPField field)
	{
		_requestFields.Add(field);
	}
}
