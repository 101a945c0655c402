/*
 * Abstract service that loads shared logic, serves contexts, environment and definitions, and
 * raises LogicLoaded when a subclass calls CallLoaded.
 */
using System;

public abstract class ASharedLogicLoader : ServiceBase
{
	public event Action<ASharedLogicLoader> LogicLoaded;

	protected void CallLoaded()
	{
		if (LogicLoaded != null)
		{
			LogicLoaded(this);
		}
		// Clearing handlers after raising means each subscription fires once; later calls notify
		// only new subscribers.
		LogicLoaded = null;
	}

	public abstract void Load();

	public abstract ISharedContext GetContext(string group);

	public abstract void UninitContext();

	public abstract ISharedEnvironment GetEnvironment();

	public abstract Definitions GetDefinitions();

	public abstract void UninitDefinitions();
}
