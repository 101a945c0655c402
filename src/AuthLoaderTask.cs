using System.Collections.Generic;
using Network.WebRequestBridge;

/// <summary>
/// One session request for an id of a network (DEV for the device, GC, GGS, FB): create a world,
/// get the world bound to the id, or link a world to the id. Build the request with one of the
/// *Request methods, then Start. The server answers {"uid","key"}, the literal null when no world
/// is bound to the id, or an error_code.
/// </summary>
public class AuthLoaderTask : AAsyncTask
{
	private readonly JSONLoader _loader;
	private readonly string _id;
	private readonly string _network;
	private readonly IServiceContainer _container;
	private AWebRequest _request;
	private string _route;

	public AuthLoaderTask(JSONLoader loader, string id, string network, IServiceContainer container)
	{
		_loader = loader;
		_id = id;
		_network = network;
		_container = container;
	}

	public override int Priority
	{
		get { return 0; }
	}

	public JSONLoader Loader
	{
		get { return _loader; }
	}

	public string Id
	{
		get { return _id; }
	}

	/// <summary>
	/// The server answered the literal null: no world is bound to the id.
	/// </summary>
	public bool IsEmptyWorld
	{
		get { return _loader.RawData == "null"; }
	}

	public void CreateWorldRequest(bool isFacebook)
	{
		Build(_container.Use<IConfig>().AuthRoute, isFacebook, new Dictionary<string, string> {{"create", "1"}});
	}

	public void GetHybridRequest()
	{
		Build(_container.Use<IConfig>().AuthRoute, false, null);
	}

	public void GetHybridFacebookRequest()
	{
		Build(_container.Use<IConfig>().AuthRoute, true, null);
	}

	/// <summary>
	/// Links the world (sessionId, authKey) to the id.
	/// </summary>
	public void SetHybridRequest(string sessionId, string authKey, bool isFacebook)
	{
		var fields = new Dictionary<string, string>
		{
			{"uid", sessionId},
			{"key", authKey}
		};
		Build(_container.Use<IConfig>().LinkRoute, isFacebook, fields);
	}

	private void Build(string route, bool isFacebook, Dictionary<string, string> fields)
	{
		var args = fields ?? new Dictionary<string, string>();
		args["id"] = _id;
		args["network"] = isFacebook ? SocialNetwork.FB.Code : _network;
		_route = route;
		_request = new JsonGameRequest(_container.Use<IConfig>().GetRouteURL(route), args, _container).ToWebRequest();
	}

	public override void Start()
	{
		Start(0);
	}

	/// <summary>
	/// Sends the request after the delay in seconds.
	/// </summary>
	public void Start(float delay)
	{
		base.Start();
		_loader.OnComplete += Finish;
		_loader.OnError += OnError;
		_loader.Load(_request, _route, delay);
	}

	public override void Stop()
	{
		_loader.Close();
		UnInit();
	}

	private void UnInit()
	{
		_loader.OnComplete -= Finish;
		_loader.OnError -= OnError;
	}

	private void Finish(RequestLoader loader)
	{
		UnInit();
		CallComplete();
	}

	private void OnError(RequestLoader loader)
	{
		UnInit();
		// A bare null body is an answer (no world yet), even if the JSON loader refuses it.
		if (loader.Bytes != null && IsEmptyWorld)
		{
			CallComplete();
			return;
		}
		CallCancel();
	}
}
