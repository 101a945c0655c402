/*
 * Sends a form-style request for a given service id. Call turns each key and value of a string
 * dictionary into an HTTP variable on a JSON game request and queues itself. Start loads the
 * request under the service id's message. The loader callbacks store the received JSON as Data and
 * complete, or cancel on error.
 */
using System;
using System.Collections.Generic;
using Network.WebRequestBridge;

public class ParametrizedServiceCall : AServiceCall
{
	private JSONLoader _loader;
	private AWebRequest _request;
	private AJSValue _receivedData;
	
	private readonly CustomService _serviceId;
	private readonly string _serviceUrl;

	public ParametrizedServiceCall(CustomService serviceId, string serviceUrl, IServiceContainer container) : base(container)
	{
		_serviceId = serviceId;
		_serviceUrl = serviceUrl;
	}

	public override void Call(object data)
	{
        var request = new JsonGameRequest(_serviceUrl, null, _container);
		    
	    // Null or any other type throws here, before anything is queued.
	    if (!(data is Dictionary<string, string>)) {
		    throw new InvalidOperationException("_data.GetType() should be typeof(Dictionary<string, string>)");
	    }
	    // Example: {"a":"1","b":"2"} adds the two variables a=1 and b=2, in the dictionary's
	    // enumeration order.
	    foreach (var kv in (data as Dictionary<string, string>)) {
		    request.AddField(new HTTPVariable(kv.Key, kv.Value));
	    }
	    
		_request = request.ToWebRequest();
		base.Call(data);
	}

	public override CustomService ServiceId
	{
		get { return _serviceId; }
	}

	public override void Start()
	{
		base.Start();
        _loader = new JSONLoader(_container.Use<IConfig>().Factory);
		_loader.OnComplete += OnLoaderComplete;
		_loader.OnError += OnLoaderError;
		_loader.Load(_request, MessageAttribute.GetMessageByEnum(_serviceId));
	}

	public override AJSValue Data
	{
		get { return _receivedData; }
	}

	public override void Stop()
	{
	}

	public override void Dispose()
	{
		_loader.OnComplete -= OnLoaderComplete;
		_loader.OnError -= OnLoaderError;
	}

	private void OnLoaderComplete(RequestLoader loader)
	{
		// Detaching first keeps this loader from reaching the task after it completes.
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
