/*
 * Abstract base for social-network sign-in. Subclasses implement Init and
 * AuthenticateInSocialNetwork, and also the protected *Process handlers. They report results only
 * through Finish and the Call* helpers, which raise the matching public event. Dispose drops every
 * subscriber, so anything raised after it reaches no one.
 */
using System;
using Garsatia.SocialManagement;

/// <summary>
/// Base of the platform sign-in flows: the session receiver's answers come in through the
/// *Process methods, and the outcome goes out through the events.
/// </summary>
public abstract class ASocialPlatformAuthenticator : ISocialPlatformAuthenticator
{
	public event Action<string> OnShowWorldSelectionDialog;
	public event Action OnApplicationNeedReload;
	public event Action<DLSession> OnRelinkFacebook;
	public event Action OnComplete;

	protected ASocialPlatformAuthenticator(IdStorage keyStorage, IServiceContainer container)
	{
	}

	public abstract void Init();

	public abstract void AuthenticateInSocialNetwork(bool skipAuth);

	/// <summary>
	/// Virtual so a subclass can release its own state as well; this base part only empties the
	/// four subscriber lists.
	/// </summary>
	public virtual void Dispose()
	{
		OnShowWorldSelectionDialog = null;
		OnApplicationNeedReload = null;
		OnRelinkFacebook = null;
		OnComplete = null;
	}

	protected abstract void SessionReceiverCreateHybridProcess(DLSession session);

	protected abstract void SessionReceiverGetHybridProcess(DLSession session);

	protected abstract void SessionReceiverSetHybridProcess();

	protected abstract void ServerEmptyWorldProcess(IdType type, string id);

	protected abstract void SessionReceiverCopyWorldProcess(string id, DLSession typeFrom, DLSession typeTo);

	protected void Finish()
	{
		// The null test keeps a call with no subscriber from throwing. Every Call* helper below
		// repeats this pattern for its own event.
		if (OnComplete != null)
		{
			OnComplete();
		}
	}

	protected void CallShowWorldSelectionDialog(string message)
	{
		if (OnShowWorldSelectionDialog != null)
		{
			OnShowWorldSelectionDialog(message);
		}
	}

	protected void CallApplicationNeedReload()
	{
		if (OnApplicationNeedReload != null)
		{
			OnApplicationNeedReload();
		}
	}

	protected void CallRelinkFacebookDialog(DLSession session)
	{
		if (OnRelinkFacebook != null)
		{
			OnRelinkFacebook(session);
		}
	}
}
