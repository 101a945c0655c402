using System;
using Garsatia.Core.Config;

namespace Garsatia.SocialManagement
{
	/// <summary>
	/// Signs the player in: the platform's flow (Game Center on iOS, Play Games on Android, both
	/// through the local user; or the device world) picks or creates the world, then, unless
	/// skipped, the Facebook flow links a resumed Facebook session to it (on the web Facebook is the
	/// sign-in itself). The world of the last used id becomes the authorization for every request
	/// and is reported through OnHybridSessionReceived.
	/// </summary>
	public class SocialNetworkAuthenticateManager : ServiceBase, ISocialNetworkAuthenticateManager
	{
		private static readonly IdType[] SessionTypes = { IdType.GAME_CENTER, IdType.DEVICE_ID, IdType.FACEBOOK, IdType.DRAGONS_WORLD };

		private readonly IdStorage _keyStorage = new IdStorage();
		private ISocialPlatformAuthenticator _authenticator;
		private bool _skipAuth;

		public event Action<DLSession> OnHybridSessionReceived;

		public string LastId
		{
			get { return _keyStorage.LastId; }
		}

		private bool IsWeb
		{
			get { return Use<IConfig>().BuildTypeId == BuildType.Web; }
		}

		public void Authenticate(bool skipAuth)
		{
			DebugLogs.D.Log("Social", "SocialNetworkAuthenticateManager | Authenticate skipAuth=" + skipAuth);
			_skipAuth = skipAuth;
			Run(CreatePlatformAuthenticator(), PlatformAuthenticated);
		}

		private ISocialPlatformAuthenticator CreatePlatformAuthenticator()
		{
			if (IsWeb)
			{
				return new FacebookPlatformAuthenticator(_keyStorage, Container);
			}
			if (Use<IConfig>().PlatformId == RunPlatform.Wp)
			{
				return new WpPlatformAuthenticator(_keyStorage, Container);
			}
			return new IosPlatformAuthenticator(_keyStorage, Container);
		}

		private void Run(ISocialPlatformAuthenticator authenticator, Action onComplete)
		{
			DisposeAuthenticator();
			_authenticator = authenticator;
			authenticator.OnComplete += onComplete;
			authenticator.OnShowWorldSelectionDialog += ShowWorldSelectionDialog;
			authenticator.OnApplicationNeedReload += ApplicationNeedReload;
			authenticator.OnRelinkFacebook += RelinkFacebook;
			authenticator.Init();
			authenticator.AuthenticateInSocialNetwork(_skipAuth);
		}

		private void PlatformAuthenticated()
		{
			if (IsWeb || _skipAuth || !ApplyCurrentSession())
			{
				Complete();
				return;
			}
			Run(new FacebookPlatformAuthenticator(_keyStorage, Container), Complete);
		}

		private void Complete()
		{
			DisposeAuthenticator();
			if (!ApplyCurrentSession())
			{
				// The last id names no stored world: start over with a new one.
				DebugLogs.D.LogWarning("Social", "No session for last id " + _keyStorage.LastId + ", creating a new world");
				_keyStorage.LastId = null;
				Authenticate(true);
				return;
			}
			SaveState();
			if (OnHybridSessionReceived != null)
			{
				OnHybridSessionReceived(CurrentSession());
			}
		}

		/// <summary>
		/// Makes the world of the last used id the authorization; false when there is none.
		/// </summary>
		private bool ApplyCurrentSession()
		{
			var session = CurrentSession();
			if (string.IsNullOrEmpty(session.SessionId))
			{
				return false;
			}
			Use<IConfig>().SetAuthorizationInfo(session.SessionId, session.AuthKey);
			return true;
		}

		private DLSession CurrentSession()
		{
			var lastId = _keyStorage.LastId;
			if (!string.IsNullOrEmpty(lastId))
			{
				foreach (var type in SessionTypes)
				{
					var session = _keyStorage[type];
					if (session.Id == lastId && !string.IsNullOrEmpty(session.SessionId))
					{
						return session;
					}
				}
			}
			return new DLSession();
		}

		/// <summary>
		/// The signed-in social account has a world and so has this device: the player chooses.
		/// Yes keeps the social world, no goes back to the device world.
		/// </summary>
		private void ShowWorldSelectionDialog(string message)
		{
			Use<INativeDialogManager>().ActionListener.ShowYesNoDialog(string.Empty, message, Locale.Instance.GetString("yes"), Locale.Instance.GetString("no"), socialWorld =>
			{
				_keyStorage.LastId = socialWorld ? _keyStorage[IdType.GAME_CENTER].Id : _keyStorage[IdType.DEVICE_ID].Id;
				PlatformAuthenticated();
			});
		}

		/// <summary>
		/// The Facebook account belongs to another world: continue switches to it, cancel keeps the
		/// current world and logs out of Facebook.
		/// </summary>
		private void RelinkFacebook(DLSession session)
		{
			var locale = Locale.Instance;
			Use<INativeDialogManager>().ActionListener.ShowYesNoDialog(locale.GetString("conflict_text"), locale.GetString("facebook_relink_message"),
				locale.GetString("continue_play_text"), locale.GetString("cancel_button"), switchWorld =>
			{
				if (switchWorld)
				{
					_keyStorage[IdType.FACEBOOK] = session;
					_keyStorage.LastId = session.Id;
				}
				else
				{
					Use<ISocialUser>().LogoutFacebook();
				}
				Complete();
			});
		}

		private void ApplicationNeedReload()
		{
			Use<ISceneUpdater>().ReloadApp(ReloadResaon.BySessionReceiver);
		}

		public void SaveState()
		{
			_keyStorage.Save();
		}

		public void ClearCache()
		{
			_keyStorage.Clear();
		}

		public void Reset()
		{
			DisposeAuthenticator();
			OnHybridSessionReceived = null;
		}

		private void DisposeAuthenticator()
		{
			if (_authenticator != null)
			{
				_authenticator.Dispose();
				_authenticator = null;
			}
		}

		protected override void OnDispose()
		{
			DisposeAuthenticator();
			base.OnDispose();
		}
	}
}
