/*
 * Captures a deferred service result from a JSON-like object: the service id, operation id, an
 * error flag and a cloned result. The result is protected in the value factory while this object
 * lives and released by the finalizer.
 */
using Scripts.Common.Helpers;

/// <summary>
/// Service data container
/// </summary>
public class UnusedServiceData
{
	#region private members

	private CustomService mServiceName;
	private readonly IServiceContainer _container;
	private int mOperationId;
	private AJSValue mResult;
	private bool mError;

	#endregion

	#region constructors and destructor

	public UnusedServiceData(CustomService name, IServiceContainer container)
	{
		mServiceName = name;
		_container = container;
	}

	public UnusedServiceData(CustomService name, AJSValue serviceData, IServiceContainer container)
		: this(name, container)
	{
		// A non-object input leaves the defaults: OperationId 0, Result null and Error false.
		if (!serviceData.IsObject)
		{
			return;
		}

		if (serviceData.HasProperty("operation_id"))
		{
			mOperationId = serviceData["operation_id"].AsInt;
		}

		if (serviceData.HasProperty("result"))
		{
			mResult = JsHelper.JSValueUtil(_container.Use<IConfig>().Factory).Clone(serviceData["result"]);
			_container.Use<IConfig>().Factory.ProtectObject(mResult);
		}

		if (serviceData.HasProperty("error"))
		{
			mError = serviceData["error"].AsBool;
		}
	}

	~UnusedServiceData()
	{
		if (mResult != null)
		{
			// The release pairs with the ProtectObject call made when a result was read; with no
			// result there is nothing to release.
			_container.Use<IConfig>().Factory.ReleaseObject(mResult);
		}

		mResult = null;
	}

	#endregion

	#region properties

	/// <summary>
	/// Service name
	/// </summary>
	public CustomService Service
	{
		get { return mServiceName; }
	}

	/// <summary>
	/// Unique operation identifier
	/// </summary>
	public int OperationId
	{
		get { return mOperationId; }
	}

	/// <summary>
	/// Operation result
	/// </summary>
	public AJSValue Result
	{
		get { return mResult; }
	}

	/// <summary>
	/// Operation error status
	/// </summary>
	public bool Error
	{
		get { return mError; }
	}

	#endregion
}
