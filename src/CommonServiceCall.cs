/*
 * Sends a request for any service id to a fixed URL. Call wraps optional data as a JSON params
 * field and queues itself. Start loads the request under the message tied to the service id. The
 * loader callbacks either store the received JSON as Data and complete, or log the error code, URL
 * and serialized params and cancel.
 */
using Network.WebRequestBridge;
using Newtonsoft.Json;
using Utils;

public class CommonServiceCall : AServiceCall
{
    private JSONLoader _loader;
    private AWebRequest _request;
    private AJSValue _receivedData;
    private readonly CustomService _serviceId;
    private readonly string _serviceUrl;

    private object _params;

    public CommonServiceCall(CustomService serviceId, string serviceUrl, IServiceContainer container) : base(container)
    {
        _serviceId = serviceId;
        _serviceUrl = serviceUrl;
    }

    public override void Call(object data)
    {
	    var request = new JsonGameRequest(_serviceUrl, null, _container);
	    _params = data;
	    // With null data the request is sent without a params field.
	    if (_params != null)
	    {
		    request.AddField(new HTTPJson("params", _params));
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
        // The message comes from the MessageAttribute on the CustomService member; a member
        // without that attribute makes the lookup throw.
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
        // Detaching both handlers before CallComplete keeps this loader from reaching the finished
        // task.
        _loader.OnComplete -= OnLoaderComplete;
        _loader.OnError -= OnLoaderError;
        _receivedData = _loader.Data;
        CallComplete();
    }

    private void OnLoaderError(RequestLoader loader)
    {
	    // The log carries the loader's message and code together with the URL and params, so a
	    // failed call can be matched to what was sent.
	    DebugLogs.D.LogError("Request",
		    string.Format("Message: {0}. ErrorCode: {1}. Ulr: {2} Params:{3}", loader.ErrorMessage, loader.ErrorCode, _serviceUrl, JsonUtils.Serialize(_params, Formatting.None)));
        CallCancel();
    }
}
