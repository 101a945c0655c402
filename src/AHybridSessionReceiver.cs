using System;

/// <summary>
/// Base of the session receivers that deliver one world session per GetHybridSession through
/// OnHybridSessionReceived.
/// </summary>
public abstract class AHybridSessionReceiver : ServiceBase
{
	public event Action<DLSession> OnHybridSessionReceived;

	protected AHybridSessionReceiver(IServiceContainer services) : base(services)
	{
	}

	public abstract void GetHybridSession(bool skipAuthentication);

	public abstract void Uninit();

	public abstract void OnCancel(ATask task);

	protected void CallReceived(DLSession session)
	{
		if (OnHybridSessionReceived != null)
		{
			OnHybridSessionReceived(session);
		}
	}

	protected void ClearCallbacks()
	{
		OnHybridSessionReceived = null;
	}
}
