using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Service base for components: the container creates or finds the object (CreateMonoObject) and
/// hands itself in through SetContainer, as for ServiceBase.
/// </summary>
public class ServiceBaseMonoBehaviour : MonoBehaviour, IServiceBase, IDisposable
{
	public ServiceBaseMonoBehaviour()
	{
	}

	public ServiceBaseMonoBehaviour(IServiceContainer container)
	{
		this.Container = container;
	}

	public IServiceContainer Container { get; protected set; }

	public bool IsDisposed { get; private set; }

	public void SetContainer(IServiceContainer container)
	{
		this.Container = container;
		DebugLogs.D.Log("ContainerService", "ServiceCreated:" + this.GetType().Name);
		OnContainerSet();
	}

	public virtual void OnContainerSet()
	{
	}

	[DebuggerStepThrough]
	protected T Use<T>() where T : class, IServiceBase
	{
		return Container.Use<T>();
	}

	protected bool IsRegistred<T>()
	{
		return Container != null && Container.IsRegistred<T>();
	}

	protected virtual void OnDispose()
	{
	}

	public void Dispose()
	{
		if (IsDisposed)
			return;
		DebugLogs.D.Log("ContainerService", "ServiceDisposed:" + this.GetType().Name);
		OnDispose();
		IsDisposed = true;
	}
}
