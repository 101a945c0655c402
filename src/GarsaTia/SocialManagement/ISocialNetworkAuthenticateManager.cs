/*
 * A resettable authentication manager that reports received hybrid sessions, keeps a last id and
 * can save state or clear its cache, next to a disposable platform authenticator with init,
 * authentication and dialog, reload, relink and completion events.
 */
using System;
using Facebook.Unity;

namespace Garsatia.SocialManagement
{
	public interface ISocialNetworkAuthenticateManager : IResettable, IServiceBase	
	{
		event Action<DLSession> OnHybridSessionReceived;

		void Authenticate(bool skipAuth);

		string LastId { get; }
		
		void SaveState();

		void ClearCache();
	}
	
	public interface ISocialPlatformAuthenticator : IDisposable
	{
		void Init();
		void AuthenticateInSocialNetwork(bool skipAuth);

		event Action<string> OnShowWorldSelectionDialog;
		event Action OnApplicationNeedReload;
		event Action<DLSession> OnRelinkFacebook;		
		event Action OnComplete;
	}
}
