/*
 * Base for services: a container comes in through the constructor or SetContainer, Use<T> resolves
 * other services from it, and Dispose runs the OnDispose hook only once.
 */
using System;
using System.Diagnostics;

public class ServiceBase : IDisposable, IServiceBase
{
	/// <summary>
	/// Unlike SetContainer, this neither logs nor calls OnContainerSet.
	/// </summary>
	public ServiceBase(IServiceContainer container)
	{
		this.Container = container;
	}

	public ServiceBase()
	{
	}

	public IServiceContainer Container { get; protected set; }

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
		// Needs a container set first.
		return Container.Use<T>();
	}

	public bool IsDisposed { get; private set; }

	protected virtual void OnDispose()
	{
	}

	public void Dispose()
	{
		if (IsDisposed)
			return;
		DebugLogs.D.Log("ContainerService", "ServiceDisposed:" + this.GetType().Name);
		// If OnDispose throws, IsDisposed stays false, so a later Dispose runs it again.
		OnDispose();
		IsDisposed = true;
	}
}
