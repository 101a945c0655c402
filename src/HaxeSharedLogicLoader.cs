/*
 * Loads the shared logic definitions and exposes a Haxe-backed context and environment to the
 * client. Once the container is set, it builds the environment from IConfig. Load requests the
 * "defs" text asset, stores its text and raises the loaded notification. GetContext must run
 * before GetDefinitions, because GetDefinitions initializes the core context created there, using
 * the stored text and the last group passed in.
 */
using System;
using Guilds.Parsing;
using mimevel.core;
using HaxeValue = HaxeFactory.HaxeValue;

public class HaxeSharedLogicLoader : ASharedLogicLoader, IASharedLogicLoader, ISharedLogicLoader
{
	private const string DEFS_ASSET_NAME = "defs";

	private IFactory _factory;
	private HaxeEnvironment _environment;
	private HaxeSharedContext _context;
	private Definitions _definitions;
	/// <summary>
	/// Resource version of the defs asset at the last parse; 0 disables the reload check in
	/// GetDefinitions.
	/// </summary>
	private int _definitionsVersion;
	private string _contextGroup;
	private string _defsString;

	private mimevel.core.Context _coreContext;

	public override void OnContainerSet()
	{
		base.OnContainerSet();

		// Both the factory and the environment come from IConfig, so that service must be
		// resolvable when the container is set.
		_factory = Container.Use<IConfig>().Factory;
		_environment = new HaxeEnvironment(Container.Use<IConfig>());
	}

	public override void UninitDefinitions()
	{
	}

	public void Reset()
	{
		UninitContext();
	}

	public override void UninitContext()
	{
		if (_context == null)
			return;
	}

	public override ISharedEnvironment GetEnvironment()
	{
		return _environment;
	}

	public override ISharedContext GetContext(string _group)
	{
		// The group is recorded on every call, but only the first call creates the context; later
		// calls return the cached one unchanged.
		_contextGroup = _group;
		if (_context != null)
			return _context;

		_coreContext = new mimevel.core.Context(_environment);
		_context = new HaxeSharedContext(_coreContext, Container);

		return _context;
	}

	public override Definitions GetDefinitions()
	{
		// Drops the cached definitions when storage now reports a different defs version, for
		// example parsed at 3 and now 4.
		if (_definitions != null && 
		    _definitionsVersion > 0 && 
		    _definitionsVersion != Use<IResourceStorage>().GetResourceVersion(DEFS_ASSET_NAME)
		    )
		{
			DebugLogs.D.Log("SharedLogic", "uninit definitions. shared logic was updated.");

			_definitions.Uninit();
			_definitions = null;
		}

		if (_definitions == null)
		{
			// Uses the core context built in GetContext and the text captured by
			// onDefsAssetLoaded.
			_coreContext.init(_defsString, _contextGroup);
			var defs = _coreContext.getDefinitions();

			_definitions = new Definitions(_factory.CreateValue(defs), Container);
			_defsString = string.Empty;

			_definitionsVersion = Use<IResourceStorage>().GetResourceVersion(DEFS_ASSET_NAME);
		}

		DebugLogs.D.LogWarning("Loading", "Defs got");
		return _definitions;
	}

	private void onDefsAssetLoaded(UnityEngine.TextAsset textAsset)
	{
		// A null asset is ignored, so no loaded notification is raised.
		if (textAsset == null) return;

		_defsString = textAsset.text;

		DebugLogs.D.LogWarning("Loading", "Defs was loaded");

		CallLoaded();
	}

	public override void Load()
	{
		// Requests the asset asynchronously; onDefsAssetLoaded runs when storage delivers it.
		Use<IResourceStorage>().Get<UnityEngine.TextAsset>(DEFS_ASSET_NAME, null, onDefsAssetLoaded);
	}

	/// <summary>
	/// Routes the interface event to the base LogicLoaded event, so subscribers on either one get
	/// the same notifications.
	/// </summary>
	event Action<ASharedLogicLoader> IASharedLogicLoader.LogicLoaded
	{
		add { LogicLoaded += value; }
		remove { LogicLoaded -= value; }
	}

	#region HaxeSharedContext class

	private class HaxeSharedContext : ISharedContext
	{
		private readonly SharedLogic.IContext mContext;
		private readonly IServiceContainer _container;

		public HaxeSharedContext(SharedLogic.IContext _context, IServiceContainer container)
		{
			mContext = _context;
			_container = container;
		}

		/// <summary>
		/// Arguments are unwrapped to the raw object, and the raw result is wrapped again and
		/// parsed by IModelParser into an ExecuteResult.
		/// </summary>
		public Core.Shared.ExecuteResult Execute(string _name, AJSValue _params)
		{
			var args = (_params as HaxeValue)._object;
			var result = mContext.execute(_name, args, null);
			return _container.Use<IModelParser>().Parse<Core.Shared.ExecuteResult>(new HaxeValue(result));
		}

		public AJSValue Query(string _name, AJSValue _args)
		{
			var args = (_args as HaxeValue)._object;
			return new HaxeValue(mContext.query(_name, args));
		}

		public AJSValue HandleServerResponse(AJSValue _param)
		{
			var param = (_param as HaxeValue)._object;
			var res = mContext.handle_server_response(param);
			return new HaxeValue(res);
		}




		public void Reset()
		{
			mContext.resetStorage();
		}

		public void SetGroup(string _group)
		{
			mContext.updateGroup(_group);
		}

		public bool IsDelayedCommand(string name)
		{
			return mContext.isDelayedCommand(name);
		}

		public bool IsSkippableCommand(string name)
		{
			return mContext.isSkippableCommand(name);
		}

		public bool IsSkippableService(string serviceId)
		{
			return mContext.isSkippableService(serviceId);
		}

		public bool IsImmediateCommand(string name)
		{
			return mContext.isImmediateCommand(name);
		}

		public string GetUseServiceCommandName(string serviceName)
		{
			return mContext.getUseServiceCommandName(serviceName);
		}



		public Core.Shared.ExecuteResult TryExecute(string name, AJSValue jsargs)
		{
			var args = (jsargs as HaxeValue)._object;
			var result = mContext.tryExecute(name, args, null);
			return _container.Use<IModelParser>().Parse<Core.Shared.ExecuteResult>(new HaxeValue(result));
		}
	}

	#endregion

	#region HaxeEnvironment class

	private class HaxeEnvironment : ISharedEnvironment, SharedLogic.IEnvironment
	{
		private double mClientSyncTime;
		private double mServerSyncTime;
		private DateTime mUnixTimeEpochStart;

		public HaxeEnvironment(IConfig config)
		{
			Config = config;

			mClientSyncTime = mServerSyncTime = 0.0;
			mUnixTimeEpochStart = new DateTime(1970, 1, 1);
		}

		private IConfig Config { get; set; }

		public double GetServerTimeNow()
		{
			// Returns the last synced server time plus the client milliseconds elapsed since that
			// sync: syncing 1,000,000 when the client reads 500,000 and asking 2,000 ms later
			// gives 1,002,000.
			var clientTimeNow = (DateTime.UtcNow - mUnixTimeEpochStart).TotalMilliseconds;
			return mServerSyncTime + (clientTimeNow - mClientSyncTime);
		}

		public void SyncTime(double _serverTimeNow)
		{
			setTime(_serverTimeNow);
		}

		public double getTime()
		{
			return GetServerTimeNow();
		}

		/// <summary>
		/// Stores the server time with the client's Unix milliseconds at this moment, which later
		/// GetServerTimeNow calls measure from.
		/// </summary>
		public void setTime(double _time)
		{
			mServerSyncTime = _time;
			mClientSyncTime = (DateTime.UtcNow - mUnixTimeEpochStart).TotalMilliseconds;
		}

		public void Commit()
		{
		}

		public void commit()
		{
			Commit();
		}

		public void Rollback()
		{
		}

		public void rollback()
		{
			Rollback();
		}

		public void useService(string _serviceId, object _args)
		{
		}

		public void createService(string _serviceId, object _args)
		{
		}

		public void trackEvent(
				string st1, string st2, string st3,
				string name, int value,
				object level,
				object data
			)
		{
		}

		public void createServerCommand(string name, string guild_id, object args)
		{
		}

		public object getInfo(string _name)
		{
			// Answers four fixed keys, two of them constant and two taken from IConfig; any other
			// name gets null.
			if (_name == "network_code") return "appstore";
			if (_name == "env") return "development";
			if (_name == "build_id") return Config.BuildId;
			if (_name == "client_type") return Config.ClientType;

			return null;
		}

		public void log(string _message)
		{
			DebugLogs.D.Log("SharedLogic", "SharedLogic: " + _message);
		}
	}

	#endregion
}
