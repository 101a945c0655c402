/*
 * Drives the shared login flow that decides which world session the game uses. It signs in through
 * Game Center and compares the result with ids cached in IdStorage. It then finishes, shows a
 * world selection dialog, or asks the session receiver to get, create or copy a world. Init must
 * run before authentication so the receiver's replies reach the handlers here, and Dispose removes
 * the same handlers. Each handler records the session it received in KeyStorage, updates LastId
 * and the authorization info in config, and ends with Finish or a further request.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core;
using Garsatia.SocialManagement;

public abstract class SocialPlatformAuthenticator : ASocialPlatformAuthenticator
{
	protected IdStorage KeyStorage;
	protected IServiceContainer _container;

	/// <summary>
	/// These carry the type and id from ServerEmptyWorldProcess to OnPlayerInfoReceived, which
	/// reads _emptyType once the player info reply arrives.
	/// </summary>
	private IdType _emptyType;
	private string _emptyId;
	private string _id;

	public SocialPlatformAuthenticator(IdStorage keyStorage, IServiceContainer container) : base(keyStorage, container)
	{
		KeyStorage = keyStorage;
		_container = container;
	}


	/// <summary>
	/// Services are looked up from the container on every access rather than cached.
	/// </summary>
	protected ISessionReceiver sessionReceiver
	{
		get { return _container.Use<ISessionReceiver>(); }
	}

	protected ISocialUser LocalUser
	{
		get { return _container.Use<ISocialUser>(); }
	}

	protected IConfig Config
	{
		get { return _container.Use<IConfig>(); }
	}

	public override void Init()
	{
		sessionReceiver.OnHandleEmptyWorld += ServerEmptyWorldProcess;
		sessionReceiver.OnCreateHybrid += SessionReceiverCreateHybridProcess;
		sessionReceiver.OnGetHybrid += SessionReceiverGetHybridProcess;
		sessionReceiver.OnSetHybrid += SessionReceiverSetHybridProcess;
		sessionReceiver.OnCopyWorld += SessionReceiverCopyWorldProcess;
		sessionReceiver.OnAuthFailed += OnAuthFailed;
		sessionReceiver.OnSetHybridCancelled += OnSetHybridCancelled;
		sessionReceiver.OnSetHybridFailed += OnSetHybridFailed;
	}

	public override void Dispose()
	{
		base.Dispose();
		sessionReceiver.OnHandleEmptyWorld -= ServerEmptyWorldProcess;
		sessionReceiver.OnCreateHybrid -= SessionReceiverCreateHybridProcess;
		sessionReceiver.OnGetHybrid -= SessionReceiverGetHybridProcess;
		sessionReceiver.OnSetHybrid -= SessionReceiverSetHybridProcess;
		sessionReceiver.OnCopyWorld -= SessionReceiverCopyWorldProcess;
		sessionReceiver.OnAuthFailed -= OnAuthFailed;
		sessionReceiver.OnSetHybridCancelled -= OnSetHybridCancelled;
		sessionReceiver.OnSetHybridFailed -= OnSetHybridFailed;
	}

	public override void AuthenticateInSocialNetwork(bool skipAuthentication)
	{
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator | AuthenticateInSocialNetwork");
		if (skipAuthentication)
		{
			// Skipping goes straight to the no-social path, which reuses the cached LastId or
			// creates a fresh device world.
			SocialNotConnected();
			return;
		}

		AuthInSocialNetworkIntrernal();
	}

	private void AuthInSocialNetworkIntrernal()
	{
		DebugLogs.D.Log("Social", "---------------- AuthInSocialNetworkIntrernal");

		LocalUser.AuthenticateInGameCenter(result =>
		{
			if (result)
			{
				SocialConnected();
			}
			else
			{
				SocialNotConnected();
			}
		}, Config.LoginTimeOutCheck);
	}

	protected void SocialConnected()
	{
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator | SocialConnected");
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator | KeyStorage[IdType.GAME_CENTER].SessionId=" + KeyStorage[IdType.GAME_CENTER].SessionId);

		//если мы залогинились под другим аккаунты GC
		if (KeyStorage[IdType.GAME_CENTER].Id != LocalUser.SocialLinkId.Id)
		{
			//чистим кеш facebook
			DebugLogs.D.Log("Social", "GC accaunt changed. Clearing FB key");
			KeyStorage[IdType.FACEBOOK] = default(DLSession);

			sessionReceiver.GetHybrid(IdType.GAME_CENTER, LocalUser.SocialLinkId.Id, false);
			return;
		}

		//если юзер последний сессию логгинил game center
		if (LocalUser.SocialLinkId.Id == KeyStorage.LastId)
		{
			DebugLogs.D.Log("Social", "last ID == social ID");
			//значит кеширует GC как последний, чтобы нам попасть в этот блок
			KeyStorage.LastId = KeyStorage[IdType.GAME_CENTER].Id;
			Finish();
		}
		else
		{
			DebugLogs.D.Log("Social", "last ID != social ID");

			//если есть ид устройства - он логинился ранее
			if (!string.IsNullOrEmpty(KeyStorage[IdType.DEVICE_ID].SessionId))
			{
				//активируем диалог выбора мира
				DebugLogs.D.Log("Social", "select world");
				// The message key comes from the subclass, for example new_world on iOS or
				// new_world_msa on WP.
				var message = Locale.Instance.GetString(NewWorldLocalaKey);

				CallShowWorldSelectionDialog(message);
			}
			else
			{
				//если нет - то он не играл под АВС, и не логинился, входим в сохраненный ранее кеш
				DebugLogs.D.Log("Social", "no device id session - loaded IdType.GAME_CENTER from cache");
				KeyStorage.LastId = KeyStorage[IdType.GAME_CENTER].Id;
				Finish();
			}
		}
	}

	protected void SocialNotConnected()
	{
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator | SocialNotConnected");

		if (string.IsNullOrEmpty(KeyStorage.LastId))
		{
			DebugLogs.D.Log("Social", "try create new");

			// A first run with nothing cached creates a device world keyed by a new random GUID on
			// each call.
			sessionReceiver.CreateHybrid(IdType.DEVICE_ID, Guid.NewGuid().ToString(), false);
		}
		else
		{
			DebugLogs.D.Log("Social", "Social network not connected");
			Finish();
		}
	}

	protected override void SessionReceiverCreateHybridProcess(DLSession session)
	{
		DebugLogs.D.LogWarning("Social", "SocialPlatformAuthenticator, SessionReceiverCreateHybridProcess   |   session = " + session);
		//получение автографа
		KeyStorage[session.SocialType] = session;

		KeyStorage.LastId = session.Id;

		Config.SetAuthorizationInfo(session.SessionId, session.AuthKey);

		//закончили аунтефикацию
		Finish();
	}

	protected override void SessionReceiverGetHybridProcess(DLSession session)
	{
		DebugLogs.D.LogWarning("Social", string.Format("PlatformAuthenticatorType = {0}, SessionReceiverGetHybridProcess    |   session = {1}", GetType().Name, session));

		KeyStorage[session.SocialType] = session;

		KeyStorage.LastId = session.Id;

		Config.SetAuthorizationInfo(session.SessionId, session.AuthKey);

		//если этот мир найден и аккаунт существовал и кто то из устройств заходил до этого
		if (!string.IsNullOrEmpty(KeyStorage[IdType.DEVICE_ID].SessionId))
		{
			//диалог выбора мира - логиниться в прошлый или кешированный
			var message = Locale.Instance.GetString(NewWorldLocalaKey);
			CallShowWorldSelectionDialog(message);
		}
		else
		{
			Finish();
		}
	}

	protected override void SessionReceiverSetHybridProcess()
	{
		DebugLogs.D.LogWarning("Social", "SocialPlatformAuthenticator, SessionReceiverSetHybridProcess");
		Finish();
	}

	protected override void ServerEmptyWorldProcess(IdType type, string id)
	{
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator | HandleAuthWithEmptyWorld");
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator type = " + type + "    id = " + id);

		// пришел созданный мир по привязнному GC акаунту/FB акаунту(с сервера)
		var sessionData = KeyStorage[IdType.DEVICE_ID];
		// Only a device that already has its own world can need a copy; without a device session
		// the social world is simply created.
		if (!String.IsNullOrEmpty(sessionData.SessionId))
		{
			_emptyType = type;
			_emptyId = id;

			// The listener is subscribed before Execute so the reply is not missed, and the
			// handler unsubscribes itself, which makes it a one-shot listener.
			_container.Use<IServiceExecutor>().OnPlayerInfoReceived += OnPlayerInfoReceived;
			// The request runs under the device world's session and auth key, replacing whatever
			// authorization config held.
			Config.SetAuthorizationInfo(KeyStorage[IdType.DEVICE_ID].SessionId, KeyStorage[IdType.DEVICE_ID].AuthKey);
			_container.Use<IServiceExecutor>().Execute(CustomService.PlayerInfo, new Dictionary<string, object>
			{
				{"users", new List<string> {KeyStorage[IdType.DEVICE_ID].SessionId}},
				{"links", true},
				{"version", 1}
			});
		}
		else
		{
			sessionReceiver.CreateHybrid(type, LocalUser.SocialLinkId.Id, false);
		}
	}

	protected void OnPlayerInfoReceived(Dictionary<string, UserInfo> userInfos)
	{
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator | PlayerInfoReceived");
		_container.Use<IServiceExecutor>().OnPlayerInfoReceived -= OnPlayerInfoReceived;

		var id = KeyStorage[IdType.DEVICE_ID].SessionId;
		// The checks short-circuit in order, so Links is indexed only once the user entry exists
		// and has links. If the device account already links this social code, a new world is
		// created for the social id; otherwise the device world is copied to it.
		if (userInfos.ContainsKey(id) && userInfos[id].Links != null && userInfos[id].Links.ContainsKey(LocalUser.SocialCode.Code))
		{
			sessionReceiver.CreateHybrid(_emptyType, LocalUser.SocialLinkId.Id, false);
		}
		else
		{
			sessionReceiver.CopyWorld(KeyStorage[IdType.DEVICE_ID], KeyStorage[_emptyType], _emptyId);
		}
	}

	protected override void SessionReceiverCopyWorldProcess(string id, DLSession typeFrom, DLSession typeTo)
	{
		DebugLogs.D.Log("Social", "SocialPlatformAuthenticator | SessionReceiverCopyWorldProcess");

		// The target entry takes the new id together with the source's auth key and session id,
		// and the source entry is emptied. For example, copying DEVICE_ID to GAME_CENTER leaves
		// DEVICE_ID blank and makes LastId the Game Center id.
		KeyStorage[typeTo.SocialType] = new DLSession(id, typeFrom.AuthKey, typeFrom.SessionId, typeTo.SocialType);
		KeyStorage[typeFrom.SocialType] = new DLSession();

		KeyStorage.LastId = KeyStorage[typeTo.SocialType].Id;

		Finish();
	}

	/// <summary>
	/// These base handlers only log; the Facebook subclass overrides them to log out or reload.
	/// </summary>
	protected virtual void OnSetHybridFailed(ATask obj)
	{
		DebugLogs.D.LogError("Social", "SetHybridFailed. SetHybrid only for link FB");
	}

	protected virtual void OnSetHybridCancelled(ATask obj)
	{
		DebugLogs.D.LogError("Social", "SetHybridCanceled. SetHybrid only for link FB");
	}

	protected virtual void OnAuthFailed()
	{
		// Locator.Updater must be set here, and the OK button uses the updater's own error
		// handler.
		Locator.Updater.ShowErrorDialog("wrong_link_key_error", null, ServerError.SERVER_REQUEST_FAILED, Locator.Updater.ErrorDialogOkPressedHandler);
	}

	/// <summary>
	/// Locale key for the world selection message shown by SocialConnected and
	/// SessionReceiverGetHybridProcess.
	/// </summary>
	protected abstract string NewWorldLocalaKey { get; }
}
