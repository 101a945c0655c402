/*
 * Runs the Facebook login leg on top of the shared social flow. It connects the Facebook user and
 * compares the new Facebook id with the cached one. Depending on the result it finishes, looks up
 * the world bound to that id, or links the id to the current world. Session receiver replies
 * arrive through the overridden handlers, which update the id storage and config before calling
 * Finish. Web builds differ throughout: failures there clear state or request an application
 * reload instead of logging out of Facebook, and a world mismatch is accepted rather than offered
 * for relinking.
 */
using System;
using Garsatia;
using Garsatia.Core;
using Garsatia.SocialManagement;
using Facebook.Unity;
using UnityEngine;

public class FacebookPlatformAuthenticator : SocialPlatformAuthenticator
{
	public FacebookPlatformAuthenticator(IdStorage keyStorage, IServiceContainer container) : base(keyStorage, container)
	{
	}

	public override void AuthenticateInSocialNetwork(bool skipAuthentication)
	{
		DebugLogs.D.Log("Social", "FacebookPlatformAuthenticator   |   AuthenticateInSocialNetwork  _container.Use<ISocialUser>() =  " + LocalUser);

		// On a failed connection Web builds ask for a reload, and other builds finish with the
		// session already cached.
		LocalUser.FacebookConnection((result, mixedFlow) =>
		{
			if (!result)
			{
				if (Config.BuildTypeId == Garsatia.Core.Config.BuildType.Web)
				{
					CallApplicationNeedReload();
				}
				else
				{
					Finish();
				}
				return;
			}

			DebugLogs.D.Log("Social", "FacebookPlatformAuthenticator   |   _keyStorage[IdType.FACEBOOK].Id = " + KeyStorage[IdType.FACEBOOK].Id);
			DebugLogs.D.Log("Social", "FacebookPlatformAuthenticator   |   _container.Use<ISocialUser>().FacebookId= " + LocalUser.FacebookId);

			if (NewFbMatchsOldFb)
			{
				Finish();
			}
			else
			{
				// The reply comes back through the session receiver events this class handles.
				sessionReceiver.GetHybrid(IdType.FACEBOOK, LocalUser.FacebookId, true);
			}
		});
	}

	private bool NewFbMatchsOldFb
	{
		get { return KeyStorage[IdType.FACEBOOK].Id == LocalUser.FacebookId; }
	}

	protected override string NewWorldLocalaKey
	{
		// Reading this throws, and none of the Facebook overrides here read it.
		get { throw new NotImplementedException("Facebook have no business logic for creation new world"); }
	}

	protected override void SessionReceiverGetHybridProcess(DLSession session)
	{
		DebugLogs.D.Log("Social", "FacebookPlatformAuthenticator, SessionReceiverGetHybridProcess | session = " + session);

		// Outside Web, a returned world other than the current UserHybridId is offered for
		// relinking; Web builds take it as is.
		if (!SessionMatchsOldSession(session) && Config.BuildTypeId != Garsatia.Core.Config.BuildType.Web)
		{
			CallRelinkFacebookDialog(session);
			return;
		}

		//OW-2805 заменяем всегда кеш
		KeyStorage[session.SocialType] = session;
		KeyStorage.LastId = session.Id;
		Config.SetAuthorizationInfo(session.SessionId, session.AuthKey);

		Finish();
	}

	private bool SessionMatchsOldSession(DLSession session)
	{
		return session.SessionId == Config.UserHybridId;
	}

	protected override void SessionReceiverCreateHybridProcess(DLSession session)
	{
		DebugLogs.D.Log("Social", "FacebookPlatformAuthenticator, SessionReceiverCreateHybridProcess    |   session.SocialType  = " + session.SocialType);
		KeyStorage[session.SocialType] = session;
		LinkFacebookToAccount();
	}

	protected override void SessionReceiverSetHybridProcess()
	{
		DebugLogs.D.Log("Social", "FacebookPlatformAuthenticator, SessionReceiverSetHybridProcess ");

		string facebookId = LocalUser.FacebookId;

		// Records the link with the auth key and world id already in config, because SetHybrid
		// bound the Facebook id to the current world.
		KeyStorage[IdType.FACEBOOK] = new DLSession(facebookId, Config.AuthKey, Config.UserHybridId, IdType.FACEBOOK);

		Finish();
	}

	protected override void ServerEmptyWorldProcess(IdType type, string id)
	{
		DebugLogs.D.Log("Social", "FacebookPlatformAuthenticator, ServerEmptyWorldProcess    |   id = " + id + "    _container.Use<IConfig> ().BuildTypeId = " + _container.Use<IConfig>().BuildTypeId);
		if (Config.BuildTypeId == Garsatia.Core.Config.BuildType.Web)
		{
			sessionReceiver.CreateHybrid(IdType.FACEBOOK, LocalUser.FacebookId, true);
		}
		else
		{
			LinkFacebookToAccount();
		}
	}

	public void LinkFacebookToAccount()
	{
		DebugLogs.D.Log("Social", "LinkFacebookToAccount   |  _container.Use<IConfig>().BuildTypeId = " + _container.Use<IConfig>().BuildTypeId);

		// SetHybrid is requested only when a Facebook id exists and no Facebook session is cached;
		// every other case finishes directly.
		if (!String.IsNullOrEmpty(LocalUser.FacebookId))
		{
			if (String.IsNullOrEmpty(KeyStorage[IdType.FACEBOOK].SessionId))
			{
				sessionReceiver.SetHybrid(LocalUser.FacebookId, IdType.FACEBOOK);

				DebugLogs.D.Log("Social", "LinkFacebookToAccount: " + Config.UserHybridId);
				return;
			}
		}

		Finish();

		return;
	}

	protected override void OnSetHybridCancelled(ATask task)
	{
		DebugLogs.D.LogWarning("Social", "Failed to link FB account to the world. Drop out user hybrid");

		if (Config.BuildTypeId == Garsatia.Core.Config.BuildType.Web)
		{
			// маскируем под обычную ошибку
			OnSetHybridFailed(task);
			return;
		}

		LocalUser.LogoutFacebook();

		Finish();
	}

	protected override void OnSetHybridFailed(ATask task)
	{
		DebugLogs.D.LogWarning("Social", "Failed to link FB account to the world. Logging out of fb.");

		if (Config.BuildTypeId == Garsatia.Core.Config.BuildType.Web)
		{
			// A Web failure clears the id storage before reloading.
			KeyStorage.Clear();
			CallApplicationNeedReload();
			return;
		}

		LocalUser.LogoutFacebook();

		Finish();
	}


	protected override void OnAuthFailed()
	{
		if (Config.BuildTypeId == Garsatia.Core.Config.BuildType.Web)
		{
			CallApplicationNeedReload();
			return;
		}

		// Outside Web, an auth failure logs out of Facebook and then finishes.
		LocalUser.LogoutFacebook();

		Finish();
	}
}
