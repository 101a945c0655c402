/*
 * Exercises a web request transport against a local HttpListener, plus session storage and social
 * network codes. EchoServer records the method, content type and body of a single request and can
 * reply with a fixed JSON body. Each transport test builds a request through UnityRequestFactory
 * and drives it with Run, then checks what the server recorded and the outcome string. The storage
 * test checks that IdStorage values written by one instance are read back by a fresh one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Network.WebRequestBridge;
using Network.WebRequestBridge.Unity;
using Xunit;

/// <summary>
/// The WWW transport against a listener on 127.0.0.1, the session storage and the network codes.
/// </summary>
public class SignInTransportTests
{
	/// <summary>
	/// Serves exactly one request on a background thread; Method, ContentType and Body are written
	/// by that thread and read by the test only after Run returns.
	/// </summary>
	private sealed class EchoServer : IDisposable
	{
		private readonly HttpListener _listener = new HttpListener();
		public readonly string Url;
		public string Method, ContentType, Body;

		public EchoServer(bool answer)
		{
			// Binding to port 0 lets the operating system choose a free port, which is read and
			// then released so the HttpListener prefix can claim it.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add(Url);
			_listener.Start();
			new Thread(() =>
			{
				try
				{
					// GetContext blocks until the first request arrives; when Dispose closes the
					// listener it throws instead, and the empty catch ends the thread quietly.
					var context = _listener.GetContext();
					Method = context.Request.HttpMethod;
					ContentType = context.Request.ContentType;
					using (var reader = new StreamReader(context.Request.InputStream))
						Body = reader.ReadToEnd();
					// With answer false the response is never written or closed, so the client
					// sees no reply; NoAnswerWithinTheTimeoutFails depends on this.
					if (!answer)
						return;
					var reply = Encoding.UTF8.GetBytes("{\"uid\":\"u1\",\"key\":\"k1\"}");
					context.Response.OutputStream.Write(reply, 0, reply.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}

	/// <summary>
	/// Handlers are attached before StartRequest so a fast completion still sets outcome; outcome
	/// stays null if neither event fires within the ten-second cap.
	/// </summary>
	private static string Run(AWebRequest request)
	{
		string outcome = null;
		request.OnDone += r => outcome = "done " + Encoding.UTF8.GetString(r.Bytes);
		request.OnError += () => outcome = "error " + request.ErrorCode;
		request.StartRequest();
		var clock = Stopwatch.StartNew();
		// Polls Update every 5 ms until it returns true, so the test thread itself advances the
		// request.
		while (!request.Update() && clock.Elapsed.TotalSeconds < 10)
			Thread.Sleep(5);
		request.Dispose();
		return outcome;
	}

	[Fact]
	public void FieldsArePostedAsAForm()
	{
		using (var server = new EchoServer(true))
		{
			// The test expects "a b" to be sent as a+b and the null social_id value to be sent as
			// an empty value.
			var fields = new IHTTPField[] { new HTTPVariable("id", "a b"), new HTTPVariable("network", "DEV"), new HTTPVariable("social_id", null) };
			var outcome = Run(new UnityRequestFactory().CreateWebRequest(server.Url + "auth", 5, fields, null, null));

			Assert.Equal("done {\"uid\":\"u1\",\"key\":\"k1\"}", outcome);
			Assert.Equal("POST", server.Method);
			Assert.Equal("application/x-www-form-urlencoded", server.ContentType);
			Assert.Equal("id=a+b&network=DEV&social_id=", server.Body);
		}
	}

	[Fact]
	public void NoFieldsIsAGet()
	{
		using (var server = new EchoServer(true))
		{
			// The overload taking only a URL, with no fields, is expected to send a GET.
			Assert.StartsWith("done", Run(new UnityRequestFactory().CreateWebRequest(server.Url + "manifest")));
			Assert.Equal("GET", server.Method);
		}
	}

	[Fact]
	public void FilesMakeAMultipartForm()
	{
		using (var server = new EchoServer(true))
		{
			var files = new[] { new HTTPPostBinaryData("at", Encoding.ASCII.GetBytes("zipped"), "log.zip", "application/gzip") };
			// Empty field and header arrays with one file are expected to switch the body to
			// multipart/form-data carrying the file name and bytes.
			Run(new UnityRequestFactory().CreateWebRequest(server.Url + "log", 5, new HTTPVariable[0], new HTTPRequest.URLRequestHeader[0], files));

			Assert.StartsWith("multipart/form-data", server.ContentType);
			Assert.Contains("filename=\"log.zip\"", server.Body);
			Assert.Contains("zipped", server.Body);
		}
	}

	[Fact]
	public void NoAnswerWithinTheTimeoutFails()
	{
		using (var server = new EchoServer(false))
		{
			// With a 0.3 timeout and a silent server, the request is expected to fail with TIMEOUT
			// well before Run's ten-second cap.
			Assert.Equal("error " + LoaderErrorCode.TIMEOUT, Run(new UnityRequestFactory().CreateWebRequest(server.Url + "slow", 0.3f, null, null, null)));
		}
	}

	[Fact]
	public void SessionsAreKeptPerTypeWithTheLastId()
	{
		var storage = new IdStorage();
		storage.Clear();
		// After clearing, each type still yields a session object, with a null SessionId and its
		// own SocialType.
		Assert.Null(storage[IdType.DEVICE_ID].SessionId);
		Assert.Equal(IdType.GAME_CENTER, storage[IdType.GAME_CENTER].SocialType);

		storage[IdType.DEVICE_ID] = new DLSession("guid-1", "k1", "u1", IdType.DEVICE_ID);
		storage.LastId = "guid-1";

		var again = new IdStorage();
		Assert.Equal("u1", again[IdType.DEVICE_ID].SessionId);
		Assert.Equal("k1", again[IdType.DEVICE_ID].AuthKey);
		Assert.Equal("guid-1", again.LastId);

		// Clearing through one instance is visible through the other, so both read the same shared
		// store.
		again.Clear();
		Assert.Null(storage.LastId);
		Assert.Null(storage[IdType.DEVICE_ID].Id);
	}

	[Fact]
	public void NetworksAreNamedByTheirServerCode()
	{
		// ToString is expected to give the same server code exposed by Code.
		Assert.Equal("GGS", SocialNetwork.GGS.ToString());
		Assert.Equal("FB", SocialNetwork.FB.Code);
		Assert.True(SocialNetwork.DW.IsLocal);
		Assert.False(SocialNetwork.GC.IsLocal);
		Assert.Null(SocialNetwork.DEV.SocialImage);
	}
}
