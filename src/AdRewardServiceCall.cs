/*
 * Sends an ad reward request. Call builds a JSON request to the configured ad reward route from a
 * string dictionary and queues itself. Start, run by the queue, loads that request. The loader
 * callbacks then either store the received JSON as Data and complete, or cancel.
 */
using System.Collections.Generic;
using Network.WebRequestBridge;

public class AdRewardServiceCall : AServiceCall
{
	private JSONLoader _loader;
	private AWebRequest _request;
	private AJSValue _receivedData;

	public AdRewardServiceCall(IServiceContainer container) : base(container)
	{
	}

	public override void Call(object data)
	{
        // data must be a Dictionary<string, string>; any other non-null type throws
        // InvalidCastException here.
        var map = (Dictionary<string, string>)data;

        var mConfig = _container.Use<IConfig>();

        var mAdRewardRoute = _container.Use<IConfig>().AdRewardRoute;
        string url = mConfig.GetRouteURL(mAdRewardRoute);
        
        _request = new JsonGameRequest(url, map, _container).ToWebRequest();
		base.Call(data);
	}

	public override CustomService ServiceId
	{
		get { return CustomService.AdReward; }
	}

	public override void Start()
	{
		base.Start();

        _loader = new JSONLoader(_container.Use<IConfig>().Factory);
		_loader.OnComplete += OnLoaderComplete;
		_loader.OnError += OnLoaderError;
        _loader.Load(_request, MessageAttribute.GetMessageByEnum(CustomService.AdReward));
	}

	public override AJSValue Data
	{
		get { return _receivedData; }
	}

	public override void Stop()
	{
	}

	public override void Dispose ()
	{
		_loader.OnComplete -= OnLoaderComplete;
		_loader.OnError -= OnLoaderError;
	}

	private void OnLoaderComplete(RequestLoader loader)
	{
		// Both handlers are detached before CallComplete, so this loader can no longer call into
		// the finished task.
		_loader.OnComplete -= OnLoaderComplete;
		_loader.OnError -= OnLoaderError;
		_receivedData = _loader.Data;
		CallComplete();
	}

	private void OnLoaderError(RequestLoader loader)
	{
		CallCancel();
	}
}
