/*
 * Game Center variant of the session receiver. GetHybridSession either skips Game Center or starts
 * authentication. The first login callback then goes through InitialGCHandler to pick a cached,
 * copied or new world, and later callbacks go to CommonGCHandler, which reloads the app when the
 * player changes or signs in again. GcConnected, GcDoesntConnected, ShowWorldSelectionDialog,
 * GetAuthorizationData and CopyWorld are redeclared without override, so only calls made from this
 * class reach these versions. An empty GC world copies the device world directly, and a failed
 * copy falls back to a new world.
 */
using System;
using UnityEngine;

/// <summary>
/// iOS session receiver.
/// Required callbacks after GetHybridSession: OnHybridSessionReceived
/// </summary>
public class IosSessionReceiver : CommonSessionReceiver
{
	/// <summary>
	/// True from a login request until the first Game Center callback consumes it.
	/// </summary>
	private bool mInitialLoginRequested;
	/// <summary>
	/// Set by GetHybridSession; until then, login callbacks are ignored.
	/// </summary>
	private bool mHybridRequested;

	public IosSessionReceiver (IdStorage _keyStorage, Action<string> _onServerError, NativeDialogManager _dialogManager, IServiceContainer services) : base(_keyStorage, _onServerError, services, _dialogManager) {}

	public override void Uninit ()
	{
		base.Uninit ();
		mInitialLoginRequested = false;
	}

	public void GameCenterLoginHandler(bool _authResult)
	{
		DebugLogs.D.Log("GameCenter login handler in IosSessionReceiver invoked");

		if (!mInitialized)
		{
			DebugLogs.D.Log("This receiver is deinitialized");
			return;
		}

		if(!mHybridRequested)
			return;

		// The first callback after a login request picks the world, and any later one is treated
		// as re-authentication.
		if(mInitialLoginRequested)
		{
			mInitialLoginRequested = false;
			InitialGCHandler(_authResult);
		}
		else
		{
			CommonGCHandler(_authResult);
		}
	}
	
	public override void GetHybridSession(bool _skipAuthentication)
	{
		mHybridRequested = true;

		// Skipping, by preference or by argument, clears the preference so the next request asks
		// again, and goes straight to the not-signed-in path.
		if (PlayerPreferences.PlayerDontWantToAuthenticateInGC ||
		    _skipAuthentication)
		{
			PlayerPreferences.PlayerDontWantToAuthenticateInGC = false;
			InitialGCHandler(false);
		}
		else
		{
			mInitialLoginRequested = true;
			SocialManager.Instance.LocalUser.AuthenticateInGameCenter(GameCenterCallbackReceiver.GameCenterLoginHandler);
		}
	}

	private void CommonGCHandler(bool _authResult)
	{
		DebugLogs.D.Log("Common GC callback");

		if(_authResult)
		{
			DebugLogs.D.Log("mKeyStorage[IdType.GAME_CENTER].Id:" + mKeyStorage[IdType.GAME_CENTER].Id + "\nSocial.localUser.id:" + Social.localUser.id);
			// Compares with Unity's Social.localUser id, not the SocialManager id used elsewhere.
			if(mKeyStorage[IdType.GAME_CENTER].Id != Social.localUser.id)
			{
				DebugLogs.D.Log("User relogged with new GC ID - reloading app");
				InvokeApplicationNeedReload();
			}
			else
			{
				// It is the same player, but the sign-in is new since the pause, so the app also
				// reloads.
				if (!PlayerPreferences.WasAuthenticatedBeforePause)
				{
					DebugLogs.D.Log("User logged with last GC ID - reloading app");
					InvokeApplicationNeedReload();
				}
			}
		}
		else
		{
			DebugLogs.D.Log("not authenticated");
			// A sign-in that existed before the pause was lost: Game Center is skipped next time
			// and the app reloads.
			if (PlayerPreferences.WasAuthenticatedBeforePause &&
			    !SocialManager.Instance.LocalUser.AuthenticatedInGameCenter)
			{
				DebugLogs.D.Log("was authenticated before - reloading");
				PlayerPreferences.PlayerDontWantToAuthenticateInGC = true;
				PlayerPreferences.WasAuthenticatedBeforePause = false;
				InvokeApplicationNeedReload();
			}
		}
	}
	
	private void InitialGCHandler(bool _authResult)
	{
		DebugLogs.D.Log(_authResult ? string.Format("Authenticated as {0} (id = {1})", Social.localUser.userName, Social.localUser.id) : string.Format("Not authenticated (id = {0}), loading local map", Social.localUser.id));
		
		if (_authResult)
		{
			GcConnected();
		}
		else
		{
			GcDoesntConnected();
		}
	}
	
	protected void GcConnected() 
	{	
		if(mKeyStorage[IdType.GAME_CENTER].Id == SocialManager.Instance.LocalUser.SocialId)
		{	
			if(SocialManager.Instance.LocalUser.SocialId == mKeyStorage.LastId)
			{
				mKeyStorage.LastId = mKeyStorage[IdType.GAME_CENTER].Id;
				CallReceived (mKeyStorage [IdType.GAME_CENTER]);
			}
			else if (!string.IsNullOrEmpty (mKeyStorage [IdType.DEVICE_ID].SessionId))
			{
				ShowWorldSelectionDialog();
			}
			else
			{
					mKeyStorage.LastId = mKeyStorage[IdType.GAME_CENTER].Id;
					CallReceived (mKeyStorage [IdType.GAME_CENTER]);
			}
		}
		else
		{
			mKeyStorage[IdType.FACEBOOK] = new DLSession ();
			GetAuthorizationData(IdType.GAME_CENTER, SocialManager.Instance.LocalUser.SocialId);
		}
	}

	protected void GcDoesntConnected()
	{
		if(string.IsNullOrEmpty(mKeyStorage.LastId)) 
		{
			DebugLogs.D.Log("try create new");
			CreateNewWorld(IdType.DEVICE_ID, Guid.NewGuid().ToString(), null);
		}
		else if(mKeyStorage[IdType.DEVICE_ID].Id == mKeyStorage.LastId)
		{
			CallReceived(mKeyStorage[IdType.DEVICE_ID]);
		}
		else if(mKeyStorage[IdType.GAME_CENTER].Id == mKeyStorage.LastId)
		{
			CallReceived(mKeyStorage[IdType.GAME_CENTER]);
		}
	}

	protected void ShowWorldSelectionDialog()
	{
		string dialogMessage = Locale.Instance.GetString("new_world");
		string btnContinue = Locale.Instance.GetString("continue_play_text");
		string btnCancel = Locale.Instance.GetString("cancel_button");
		string title = Locale.Instance.GetString("conflict_text");
		
		// The cancel label is passed first. True keeps the device world; false switches to Game
		// Center and discards the device session.
		Locator.DialogManager.ActionListener.ShowYesNoDialog(title, dialogMessage, btnCancel, btnContinue, _b => {
			if(_b)
			{
				mKeyStorage.LastId = mKeyStorage[IdType.DEVICE_ID].Id;
				CallReceived(mKeyStorage[IdType.DEVICE_ID]);
			}
			else
			{
				mKeyStorage.LastId = mKeyStorage[IdType.GAME_CENTER].Id;
				mKeyStorage[IdType.DEVICE_ID] = new DLSession();
				CallReceived (mKeyStorage [IdType.GAME_CENTER]);
			}
		});

	}

	protected void GetAuthorizationData(IdType _type, string _id)
	{
		if (_type == IdType.DEVICE_ID)
		{
			DebugLogs.D.Log("try create new world for Device");
			CreateNewWorld(_type, _id, null);
		}
		
		if (_type == IdType.GAME_CENTER) 
		{
			DebugLogs.D.Log("we are in GC");
			var loader = new JSONLoader();
			var task = new AuthLoaderTask(loader,SocialManager.Instance.LocalUser.SocialId);
			task.GetHybridRequest();
			task.OnComplete += _task => {
				bool empty = false;
				if(loader.RawData == "null")
				{
					DebugLogs.D.Log("is empty world");
					empty = true;
				}
				
				// Unlike the base class, there is no player_info check: a cached device world is
				// copied to Game Center, otherwise a new GC world is created.
				if(empty)
				{
					if (!string.IsNullOrEmpty (mKeyStorage [IdType.DEVICE_ID].SessionId))
					{
						CopyWorld (IdType.DEVICE_ID, IdType.GAME_CENTER, _id);
					}
					else
					{
						CreateNewWorld(_type, SocialManager.Instance.LocalUser.SocialId, null);
					}
				}
				else
				{
					
					var uid = loader.Data.GetProperty ("uid").AsString;
					var key = loader.Data.GetProperty("key").AsString;
					
					// The GC world is stored and made LastId even when the choice dialog follows;
					// choosing the device world there resets LastId.
					mKeyStorage[_type] = new DLSession (_id, key, uid);

					
					mKeyStorage.LastId = mKeyStorage [_type].Id;

					if (!string.IsNullOrEmpty (mKeyStorage [IdType.DEVICE_ID].SessionId))
					{
						ShowWorldSelectionDialog ();
					}
					else
					{
						CallReceived (mKeyStorage [_type]);
					}
				}
			};
			task.OnCancel += OnCancel;
			task.Start();
		}
	}

	/// <summary>
	/// Works like the base copy, but cancels go to OnCopyWorldCancel and success leaves the failure
	/// count untouched.
	/// </summary>
	protected void CopyWorld(IdType _typeFrom, IdType _typeTo, string _id)
	{
		var loader = new JSONLoader();
		var task = new AuthLoaderTask(loader, _id);
		
		task.SetHybridRequest(mKeyStorage[_typeFrom].SessionId, mKeyStorage[_typeFrom].AuthKey, false);
		
		task.OnComplete += _task =>
		{
			mKeyStorage[_typeTo] = new DLSession (_id, mKeyStorage[_typeFrom].AuthKey, mKeyStorage[_typeFrom].SessionId);
			mKeyStorage[_typeFrom] = new DLSession();
			mKeyStorage.LastId = mKeyStorage[_typeTo].Id;
			CallReceived(mKeyStorage[_typeTo]);
		};
		task.OnCancel += OnCopyWorldCancel;
		task.Start();
	}

	private void OnCopyWorldCancel(ATask task)
	{
		task.OnCancel -= OnCopyWorldCancel;
		var authTask = task as AuthLoaderTask;
		// A loader error message is read as the world being bound to another GC account, so a new
		// GC world is created; other cancels follow the retry path.
		bool newWorld = authTask != null && !string.IsNullOrEmpty(authTask.Loader.ErrorMessage);
		if(newWorld)
		{
			DebugLogs.D.Log("Error copying world to GC acccount: world already bound to another GC account. Trying to create new world.");
			CreateNewWorld(IdType.GAME_CENTER, SocialManager.Instance.LocalUser.SocialId, null);
		}
		else
		{
			OnCancel(task);
		}
	}

}
