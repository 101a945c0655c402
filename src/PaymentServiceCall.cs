/*
 * Reports a store purchase to the payment route. Call accepts either a bare receipt string or a
 * dictionary with a receipt and optional transactionId and productId. It adds the player level,
 * device identifiers and build-dependent fields, then queues itself. On success the response
 * becomes Data, the task completes and game data is saved at once; on error the task is cancelled.
 */
using System.Collections.Generic;
using Network.WebRequestBridge;
using Garsatia.Core.Config;

public class PaymentServiceCall : AServiceCall
{
	private JSONLoader _loader;
	private AWebRequest _request;
	protected AJSValue _receivedData;
	
	/// <summary>
	/// Protected so PaymentServiceCallWP can pass it back to the purchase service; a string receipt
	/// leaves it unchanged.
	/// </summary>
	protected string transactionId;

	public PaymentServiceCall(IServiceContainer container) : base(container)
	{
	}

	public override void Call(object data)
	{		
		string receipt;
		string productId = null;
		IConfig mConfig = _container.Use<IConfig>();
		var dict = data as Dictionary<string, string>;
		if (dict != null)
		{
			var parameters = dict;
			// A dictionary without a receipt entry throws KeyNotFoundException here. transactionId
			// and productId are optional and become null when missing.
			receipt = parameters["receipt"];
			parameters.TryGetValue("transactionId", out transactionId);
			parameters.TryGetValue("productId", out productId);
		}
		else
		{
			receipt = (string)data;
		}

		var map = new Dictionary<string, string> {
			{"receipt", receipt},
            { "level", UserEventLog.Player != null ? UserEventLog.Player.Level.ToString()  : "0"}
		};

		map.Add("mac", _container.Use<IHardwareInfo>().ReturnMacAddress());
		map.Add("device_id", NativeAndroidProvider.AndroidDeviceId);
        if (_container.Use<IConfig>().PlatformId != RunPlatform.Amazon)
        {
        	map.Add("advertisement_id", NativeAndroidProvider.AdvertisingId);
        }
		if (!string.IsNullOrEmpty(transactionId)) {
			map.Add("transaction_id", transactionId);
		}
		
		// productId is sent only for the two Wp build types, and only when it is present.
		if (mConfig.BuildTypeId == BuildType.Wp_INT || mConfig.BuildTypeId == BuildType.Wp) {
			if (!string.IsNullOrEmpty(productId))
			{
				map.Add("productId", productId);
			}			
		}

		string url = mConfig.GetRouteURL(mConfig.PaymentRoute);
		_request = new JsonGameRequest(url, map, _container).ToWebRequest();
		base.Call(data);
	}

	public override CustomService ServiceId
	{
		get { return CustomService.Payment; }
	}

	public override void Start()
	{
		base.Start();
		_loader = new JSONLoader(_container.Use<IConfig>().Factory);
		_loader.OnComplete += OnLoaderComplete;
		_loader.OnError += OnLoaderError;
        _loader.Load(_request, "ApplePaymentServiceCall");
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

	protected virtual void OnLoaderComplete(RequestLoader loader)
	{
		_loader.OnComplete -= OnLoaderComplete;
		_loader.OnError -= OnLoaderError;
		_receivedData = _loader.Data;
		CallComplete();
        // The save follows CallComplete, so completion handlers run before game data is written.
        _container.Use<IGameDataLoader>().SaveGameDataImmidiately(true);
	}

	private void OnLoaderError(RequestLoader loader)
	{
		CallCancel();
	}
}
