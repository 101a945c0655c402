/*
 * The constructor turns fields and files into a form body and merges the form's headers with the
 * caller's. StartRequest creates the WWW and starts the clock; the owner then calls Update every
 * frame until it returns true, after which ErrorCode, ErrorMessage and Bytes hold the outcome. The
 * _finished flag makes sure done or error is raised only once.
 */
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace Network.WebRequestBridge.Unity
{
	/// <summary>
	/// One request through the engine's WWW: a POST of a form with the fields and files when there
	/// are any, a GET otherwise. Update polls it, reports the outcome once and fails it with TIMEOUT
	/// after the timeout in seconds (0 waits without limit).
	/// </summary>
	public class WWWRequest : AWebRequest
	{
		private readonly string _url;
		private readonly float _timeout;
		private readonly byte[] _postData;
		private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		private float _startTime;
		private bool _finished;
		private LoaderErrorCode _errorCode;
		private string _errorMessage;

		protected WWW _www;

		public WWWRequest(string url, float timeout, IEnumerable<IHTTPField> fields, IEnumerable<HTTPRequest.URLRequestHeader> headers, IEnumerable<HTTPPostBinaryData> binaryData)
		{
			_url = url;
			_timeout = timeout;

			var form = new WWWForm();
			var hasForm = false;
			if (fields != null)
			{
				foreach (var field in fields)
				{
					// A field whose content is null is sent as an empty value.
					form.AddField(field.Name, field.ContentToString() ?? string.Empty);
					hasForm = true;
				}
			}
			if (binaryData != null)
			{
				foreach (var file in binaryData)
				{
					form.AddBinaryData(file.Name, file.Data, file.FileName, file.MimeType);
					hasForm = true;
				}
			}
			if (hasForm)
			{
				// The form's own headers, such as its content type, travel with its body.
				_postData = form.data;
				foreach (var header in form.headers)
				{
					_headers[header.Key] = header.Value;
				}
			}
			if (headers != null)
			{
				// WebHeaderCollection.Set ignores case and replaces earlier values, so the last of
				// duplicate caller headers wins; the copy below then overrides form headers with
				// the same name.
				var names = new WebHeaderCollection();
				foreach (var header in headers)
				{
					names.Set(header._headerType, header._value);
				}
				foreach (var name in names.AllKeys)
				{
					_headers[name] = names[name];
				}
			}
		}

		public override string Url
		{
			get { return _url; }
		}

		public override LoaderErrorCode ErrorCode
		{
			get { return _errorCode; }
		}

		public override string ErrorMessage
		{
			get { return _errorMessage; }
		}

		public override byte[] Bytes
		{
			// Null until the WWW is done, and also after a timeout, when the WWW has been dropped.
			get { return _www != null && _www.isDone ? _www.bytes : null; }
		}

		public override byte[] RequestBody
		{
			get { return _postData ?? new byte[0]; }
		}

		public override AssetBundle AssetBundle
		{
			get { return null; }
		}

		public override void StartRequest()
		{
			// realtimeSinceStartup isn't affected by timeScale, so the timeout counts real
			// seconds.
			_startTime = Time.realtimeSinceStartup;
			_www = CreateWWW();
		}

		protected virtual WWW CreateWWW()
		{
			// With no body and no headers, the request is a plain GET.
			if (_postData == null && _headers.Count == 0)
			{
				return new WWW(_url);
			}
			return new WWW(_url, _postData, _headers);
		}

		/// <summary>
		/// True once the request has finished, whatever the outcome; false before it is started.
		/// </summary>
		public override bool Update()
		{
			if (_finished)
			{
				return true;
			}
			if (_www == null)
			{
				return false;
			}

			if (_www.isDone)
			{
				_finished = true;
				// A non-empty error string on the WWW marks failure, reported as UNSPECIFIED with
				// that text.
				if (!string.IsNullOrEmpty(_www.error))
				{
					Fail(LoaderErrorCode.UNSPECIFIED, _www.error);
				}
				else
				{
					OnLoaded();
				}
				return true;
			}

			// For example, with a timeout of 10 and a start at 100.0, the request fails with
			// TIMEOUT at 110.2; with a timeout of 0 this branch never fires.
			if (_timeout > 0 && Time.realtimeSinceStartup - _startTime > _timeout)
			{
				_finished = true;
				Fail(LoaderErrorCode.TIMEOUT, "Timeout " + _timeout + " s");
				// The WWW is dropped here, so Bytes stays null afterwards.
				_www.Dispose();
				_www = null;
				return true;
			}

			return false;
		}

		protected virtual void OnLoaded()
		{
			InvokeDone();
		}

		protected void Fail(LoaderErrorCode code, string message)
		{
			_errorCode = code;
			_errorMessage = message;
			InvokeError();
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			if (_www != null)
			{
				_www.Dispose();
				_www = null;
			}
		}

		public override string ToString()
		{
			return string.Format("{0} {1} {2}", GetType().Name, _postData == null ? "GET" : "POST", _url);
		}
	}
}
