/*
 * Facebook-based session receiver. Each successful Facebook callback reports the cached Facebook
 * session when it matches the signed-in account. Otherwise it asks the server for that account's
 * world, creating and linking a new one when none exists. A failed sign-in or a server auth
 * failure reloads the app, and a failed link clears every stored session before the usual cancel
 * handling.
 */
using System;

/// <summary>
/// Native session receiver. descendants should override CallInitialAuthentication.
/// Required callbacks after GetHybridSession: OnHybridSessionReceived
/// </summary>
public class WebSessionReceiver : CommonSessionReceiver
{
	/// <summary>
	/// True until the first successful callback; later callbacks with a changed Facebook id request
	/// a reload.
	/// </summary>
	private bool mSocialRequested;

	public WebSessionReceiver (IdStorage _keyStorage, Action<string> _onServerError, Container container) : base(_keyStorage, _onServerError, container){}
	
	public override void GetHybridSession(bool _skipAuthentication)
	{
		mSocialRequested = true;

		SocialManager.Instance.LocalUser.AuthenticateInFacebook((_result, mixedFlow) => {
			if (!mInitialized)
			{
				return;
			}

			if (_result)
			{
				// The reload is requested, but the handler carries on below.
				if (!mSocialRequested)
				{
					DLSession lastSession = mKeyStorage[IdType.FACEBOOK];
					if (lastSession.Id != SocialManager.Instance.LocalUser.FacebookId)
					{
						InvokeApplicationNeedReload();
					}
				}

				DLSession session = mKeyStorage[IdType.FACEBOOK];

				if (session.Id == SocialManager.Instance.LocalUser.FacebookId)
				{
					CallReceived(mKeyStorage[IdType.FACEBOOK]);
				}
				else
				{
					var loader = new JSONLoader();
					var task = new AuthLoaderTask(loader, SocialManager.Instance.LocalUser.FacebookId);
					task.GetHybridFacebookRequest();
					task.OnComplete += _task => {
						bool empty = false;
						if(loader.RawData == "null")
						{
							DebugLogs.D.Log("is empty world");
							empty = true;
						}

						if(empty)
						{
							CreateNewWorld(IdType.FACEBOOK, SocialManager.Instance.LocalUser.FacebookId, LinkFacebookToAccount);
						}
						else
						{
							if(loader.Data.HasProperty("error_code") && loader.Data.GetProperty("error_code").AsString == "auth_failed")
							{
								DebugLogs.D.LogWarning("Facebook login failed");
								InvokeApplicationNeedReload();
								return;
							}
							var uid = loader.Data.GetProperty("uid").AsString;
							var key = loader.Data.GetProperty("key").AsString;
							
							// This server session is reported without being written to the key
							// storage.
							var fbSession = new DLSession (SocialManager.Instance.LocalUser.FacebookId, key, uid);
							CallReceived(fbSession);
						}
					};

					task.OnCancel += OnCancel;
					task.Start();
				}
			}
			else
			{
				//if can't auth in Facebook, restart game
				InvokeApplicationNeedReload();
				return;
			}

			mSocialRequested = false;
		});
	}

	private void LinkFacebookToAccount(DLSession _session, Action _onSuccess)
	{
		// Develop builds skip the server link and continue at once.
		if (Config.Instance.BuildTypeId == Config.BuildType.Develop) {
			_onSuccess();
			return;
		}


		var loader = new JSONLoader();
		var task = new AuthLoaderTask(loader, SocialManager.Instance.LocalUser.FacebookId);
		DebugLogs.D.Log ("LinkFacebookToAccount: " + _session.SessionId);
		task.SetHybridRequest(_session.SessionId, _session.AuthKey, true);
		
		task.OnComplete += _task => {
			if (loader.Data.HasProperty("error_code"))
			{
				DebugLogs.D.Log(">> Error link FB: " + loader.Data.GetProperty("error_code"));
				LinkFacebookFail(_task);
			}
			else
			{
				DebugLogs.D.Log("> Facebook account linked");
				_onSuccess();
			}
		};

		task.OnCancel += LinkFacebookFail;
		task.Start();
	}

	/// <summary>
	/// Clears every stored session, then counts the failure through OnCancel.
	/// </summary>
	private void LinkFacebookFail(ATask _task)
	{
		DebugLogs.D.Log("Failed to link FB account to the world. Drop out user hybrid");
		mKeyStorage.Clear();
		OnCancel(_task);
	}
}
