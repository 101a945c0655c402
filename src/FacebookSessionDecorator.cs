/// <summary>
/// Wraps another session receiver. After that receiver reports a session, the session becomes the
/// Config authorization and the player's Facebook session is resumed. When Facebook resumes, the
/// server is asked for the world linked to this Facebook id: an empty answer links Facebook to the
/// current world, and a different world raises a conflict dialog if the cached Facebook id is also
/// stale. Each branch ends by reporting the wrapped receiver's session, never the Facebook world.
/// </summary>
public class FacebookSessionDecorator : ASessionReceiverDecorator
{
	private AHybridSessionReceiver mSessionReceiver;
	private DLSession mSession;
	private IdStorage mKeyStorage;

	public FacebookSessionDecorator(IServiceContainer services) : base(services) {}

	public override void SetSessionReceiver (AHybridSessionReceiver _receiver, IdStorage _keyStorage)
	{
		mSessionReceiver = _receiver;
		mKeyStorage = _keyStorage;
	}
	
	public override void GetHybridSession(bool _skipAuthentication)
	{
		// Subscribes before asking, so the wrapped receiver's reply reaches HybridSessionReceived.
		mSessionReceiver.OnHybridSessionReceived += HybridSessionReceived;
		mSessionReceiver.GetHybridSession (_skipAuthentication);
	}

	private void HybridSessionReceived(DLSession _session)
	{
		DebugLogs.D.Log("* hybrid received");

		mSession = _session;

		Config.Instance.SetAuthorizationInfo(mSession.SessionId, mSession.AuthKey);

		CheckFacebookConnection();
	}

	public override void Uninit()
	{
		ClearCallbacks ();
		mSessionReceiver.Uninit ();
	}

	public override void OnCancel(ATask _task)
	{
		mSessionReceiver.OnCancel (_task);
	}

	private void CheckFacebookConnection()
	{
		DebugLogs.D.Log ("resuming session in facebook");
		SocialManager.Instance.LocalUser.ResumeSessionInFacebook(( _successfull, mixedFlow ) => {
			DebugLogs.D.Log ("resume session successful = " + _successfull);

			// A failed resume skips the server check and reports the session unchanged.
			if(_successfull)
			{
				DebugLogs.D.Log("Trying to resume current facebook session: " + SocialManager.Instance.LocalUser.FacebookId);

				var loader = new JSONLoader();
				var task = new AuthLoaderTask (loader, SocialManager.Instance.LocalUser.FacebookId);

				task.GetHybridFacebookRequest();

				task.OnComplete += _task =>
				{
					if (loader.RawData != "null")
					{
						// A server auth failure keeps the current session.
						if(loader.Data.HasProperty("error_code") && loader.Data["error_code"].AsString == "auth_failed")
						{
							DebugLogs.D.LogWarning("Facebook login failed");
							CallReceived(mSession);
							return;
						}
						DebugLogs.D.Log("loader.RawData != \"null\"");

						string uid = loader.Data.GetProperty("uid").AsString;
						string key = loader.Data.GetProperty("key").AsString;


						// A conflict needs both a different server world and a cached Facebook id
						// that differs from the signed-in one.
						if (uid != Config.Instance.UserHybridId)
						{
							if (mKeyStorage[IdType.FACEBOOK].Id != SocialManager.Instance.LocalUser.FacebookId)
							{
								string dialogMessage = Locale.Instance.GetString("facebook_relink_message");
								string btnContinue = Locale.Instance.GetString("continue_play_text");
								string btnCancel = Locale.Instance.GetString("cancel_button");
								string title = Locale.Instance.GetString("conflict_text");

								
								Container.Use<INativeDialogManager>().ActionListener.ShowYesNoDialog(title, dialogMessage, btnContinue, btnCancel, _result => 
								{
									// After this inversion, true means log out of Facebook and
									// keep the current world, and false means link Facebook to it.
									_result = !_result;
									DebugLogs.D.Log("resumer callback invoked " + _result);
									if (_result)
									{
										SocialManager.Instance.LocalUser.LogoutFacebook();
										CallReceived(mSession);
									}
									else
									{
										LinkFacebookToAccount(uid, key);
									}
								});

								return;
							}
						}

						CallReceived(mSession);
					}
					else
					{
					DebugLogs.D.Log("loader.RawData == \"null\"");

						LinkFacebookToAccount(null, null);
					}
				};
				task.OnCancel += OnCancel;
				task.Start();
			}
			else
			{
				CallReceived(mSession);
			}
		});
	}

	/// <summary>
	/// Links the signed-in Facebook id to the current Config world. The stored Facebook session
	/// takes the given uid and key, or the Config values when they are null; a cancel logs out of
	/// Facebook.
	/// </summary>
	private void LinkFacebookToAccount(string _uid, string _key)
	{
		var loader = new JSONLoader();
		var task = new AuthLoaderTask(loader, SocialManager.Instance.LocalUser.FacebookId);
		DebugLogs.D.Log ("LinkFacebookToAccount: " + Config.Instance.UserHybridId);
		task.SetHybridRequest(Config.Instance.UserHybridId, Config.Instance.AuthKey, true);

		task.OnComplete += _task =>
		{
			DebugLogs.D.Log("Facebook account linked to the world");

			mKeyStorage[IdType.FACEBOOK] = new DLSession (SocialManager.Instance.LocalUser.FacebookId, _key ?? Config.Instance.AuthKey, _uid ?? Config.Instance.UserHybridId);
			CallReceived(mSession);
		};
		task.OnCancel += _task =>
		{
			DebugLogs.D.Log("Failed to link FB account to the world. Logging out of fb.");
			SocialManager.Instance.LocalUser.LogoutFacebook();
			CallReceived(mSession);
		};
		task.Start();
	}
}
