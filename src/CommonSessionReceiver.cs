/*
 * Obtains a game-server session (session id plus auth key) and reports it through CallReceived.
 * Sessions are kept per identity type in an IdStorage, along with the last used id. Requests run
 * as AuthLoaderTask instances whose completion handlers store the returned uid and key, and
 * cancels go to OnCancel, which retries with growing delays and then reports a critical error.
 * GcConnected and GcDoesntConnected choose between cached Game Center and device sessions. An
 * empty Game Center world is filled by a new world or a copy of the device world, depending on a
 * player_info lookup.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Common implementation of session requesting through social managers.
/// Required callbacks after GetHybridSession: OnHybridSessionReceived
/// </summary>
public class CommonSessionReceiver : AHybridSessionReceiver
{
	/// <summary>
	/// This is the number of cancelled requests at which retrying stops and the server error
	/// callback fires.
	/// </summary>
	private const int MAX_FAIL_COUNT = 3;
	protected IdStorage mKeyStorage;
	protected Action<string> mOnServerError;

	protected int mCurrentConnectionErrorCnt;

	/// <summary>
	/// Delay in seconds before the next retry, keyed by the failure count after it is incremented:
	/// the first failure waits 1 s and the second waits 2 s.
	/// </summary>
	private readonly Dictionary<int, float> mErrorTimes = new Dictionary<int, float>
	{
		{1, 1},
		{2, 2},
		{3, 4}
	};

	/// <summary>
	/// The receiver does not start coroutines itself. A retry is scheduled only if a subscriber
	/// runs the routine; otherwise the cancel is just counted.
	/// </summary>
	public event Func<IEnumerator, Coroutine> OnRoutineRequest;

	private IdType mEmptyType;
	private string mEmptyId;

	/// <summary>
	/// Cleared by Uninit; subclasses check it to drop callbacks that arrive after teardown.
	/// </summary>
	protected bool mInitialized = true;

	public CommonSessionReceiver (IdStorage _keyStorage, Action<string> _onServerError, IServiceContainer services, NativeDialogManager _dialogManager = null) : base(services)
	{
		mKeyStorage = _keyStorage;
		mOnServerError = _onServerError;
	}

	public override void Uninit()
	{
		ClearCallbacks ();
		mCurrentConnectionErrorCnt = 0;
		mInitialized = false;
		OnRoutineRequest = null;
	}

	public virtual string GetLastId()
	{
		return mKeyStorage.LastId;
	}

	/// <summary>
	/// Always creates a new device-id world keyed by the social id, whatever the skip flag says.
	/// </summary>
	public override void GetHybridSession (bool _skipAuthentication)
	{
		CreateNewWorld(IdType.DEVICE_ID, SocialManager.Instance.LocalUser.SocialId, null);
	}

	/// <summary>
	/// Runs when a retry delay ends. Here it only reports the critical error; subclasses may
	/// override it.
	/// </summary>
	protected virtual void RertyRequest()
	{
		if (mOnServerError != null)
		{
			mOnServerError("criticalErrorMessage");
		}
	}

	/// <summary>
	/// The create-world request is flagged as Facebook only for the FACEBOOK type. On success the
	/// session is stored under that type and made LastId before it is reported.
	/// </summary>
	protected void CreateNewWorld(IdType _type, string _id, Action<DLSession, Action> _linkFacebook = null)
	{
		var loader = new JSONLoader();
		var task = new AuthLoaderTask (loader, _id);
		task.CreateWorldRequest (_type == IdType.FACEBOOK);
		task.OnComplete += _task => {
			var authTask = _task as AuthLoaderTask;

			if (authTask == null)
			{
				throw new Exception("t must be AuthLoaderTask in SessionReceiver");
			}
			authTask.OnCancel -= OnCancel;

			var serverMessageResolver = new ServerMessageResolver ();
			serverMessageResolver.ResolveMessage (task.Loader.Data, _b =>
			{
				var uid = task.Loader.Data.GetProperty ("uid").AsString;
				var key = task.Loader.Data.GetProperty ("key").AsString;

				mKeyStorage [_type] = new DLSession (_id, key, uid);
				mKeyStorage.LastId = mKeyStorage [_type].Id;

				// With a link step, CallReceived waits until the linker invokes the continuation
				// it is given.
				if (_linkFacebook != null) {
					_linkFacebook.Invoke (mKeyStorage [_type], () => CallReceived (mKeyStorage [_type]));
				} else {
					CallReceived (mKeyStorage [_type]);
				}
			});
		};
		task.OnCancel += OnCancel;
		task.Start ();

		// This runs right after the task starts, not on completion, so the key is removed even if
		// creation later fails.
		PlayerPrefs.DeleteKey ("tutor_start");
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Counts each cancelled auth task. Example: the first cancel makes the count 1 and schedules a
	/// retry after 1 s, and the second makes it 2 with a 2 s delay. The third reaches 3 and reports
	/// the critical error once; later cancels do nothing.
	/// </summary>
	public override void OnCancel(ATask _task)
	{
		var authTask = _task as AuthLoaderTask;

		if (authTask == null)
		{
			throw new Exception("task must be AuthLoaderTask in SessionReceiver");
		}
		authTask.OnCancel -= OnCancel;

		mCurrentConnectionErrorCnt++;

		if (mCurrentConnectionErrorCnt < MAX_FAIL_COUNT)
		{
			if (OnRoutineRequest != null) {
				OnRoutineRequest (RertyRequestLater (mErrorTimes [mCurrentConnectionErrorCnt]));
			}
		}
		else
		{
			if(mCurrentConnectionErrorCnt == MAX_FAIL_COUNT && mOnServerError != null)
			{
                DebugLogs.D.LogException("Sessions", new InvalidOperationException("GetHybrid - Server connection error. Please restart the game."));
				mOnServerError("criticalErrorMessage");
			}
		}
	}

	private IEnumerator RertyRequestLater(float _time)
	{
		yield return new WaitForSeconds(_time);
		RertyRequest();
	}

	protected void InvokeApplicationNeedReload()
	{
		Use<ISceneUpdater>().ReloadApp("Session receiver", true);
	}

	protected virtual void InitialGCHandler(bool _authResult, string _userId, string _userName = null)
	{
		DebugLogs.D.Log(_authResult ? string.Format("Authenticated as {0} (id = {1})", _userName, _userId) : string.Format("Not authenticated (id = {0}), loading local map", _userId));
		if (_authResult)
		{
			GcConnected();
		}
		else
		{
			GcDoesntConnected();
		}
	}

	/// <summary>
	/// Game Center is signed in. If the cached GC session belongs to this player, it is reported
	/// when it is also LastId; otherwise a device session triggers the choice dialog, or the GC
	/// session is used. A different player clears the Facebook session and fetches GC data.
	/// </summary>
	protected void GcConnected()
	{
		if(mKeyStorage[IdType.GAME_CENTER].Id == SocialManager.Instance.LocalUser.SocialId)
		{
			if(SocialManager.Instance.LocalUser.SocialId == mKeyStorage.LastId)
			{
				DebugLogs.D.Log("last ID = social ID");
				mKeyStorage.LastId = mKeyStorage[IdType.GAME_CENTER].Id;
				CallReceived(mKeyStorage[IdType.GAME_CENTER]);
			}
			else
			{
				DebugLogs.D.Log("last ID != social ID");

				if(!string.IsNullOrEmpty(mKeyStorage[IdType.DEVICE_ID].SessionId))
				{
					DebugLogs.D.Log("select world");
					ShowWorldSelectionDialog();

				}
				else
				{
					DebugLogs.D.Log("no device id session - loaded IdType.GAME_CENTER from cache");
					mKeyStorage.LastId = mKeyStorage[IdType.GAME_CENTER].Id;
					CallReceived(mKeyStorage[IdType.GAME_CENTER]);
				}
			}
		}
		else
		{
			mKeyStorage[IdType.FACEBOOK] = new DLSession ();
			GetAuthorizationData(IdType.GAME_CENTER, SocialManager.Instance.LocalUser.SocialId);
		}
	}

	/// <summary>
	/// With no LastId, a device world is created under a fresh GUID. Otherwise the cached device or
	/// GC session whose id equals LastId is reported; if neither matches, nothing is reported.
	/// </summary>
	protected void GcDoesntConnected()
	{
		if(string.IsNullOrEmpty(mKeyStorage.LastId))
		{
			DebugLogs.D.Log("try create new");
			CreateNewWorld(IdType.DEVICE_ID, Guid.NewGuid().ToString(), null);
		}
		else if(mKeyStorage[IdType.DEVICE_ID].Id == mKeyStorage.LastId)
		{
			DebugLogs.D.Log("Social network not connected, loaded from prefs: IdType.DEVICE_ID");
			CallReceived(mKeyStorage[IdType.DEVICE_ID]);
		}
		else if(mKeyStorage[IdType.GAME_CENTER].Id == mKeyStorage.LastId)
		{
			DebugLogs.D.Log("Social network not connected, loaded from prefs: IdType.GAME_CENTER");
			CallReceived(mKeyStorage[IdType.GAME_CENTER]);
		}
	}

	protected virtual void ShowWorldSelectionDialog() {}

	/// <summary>
	/// DEVICE_ID creates a world directly, and GAME_CENTER asks the server for the world tied to
	/// the social id. Any other type does nothing.
	/// </summary>
	protected virtual void GetAuthorizationData(IdType _type, string _id)
	{
		if (_type == IdType.DEVICE_ID)
		{
			DebugLogs.D.Log("try create new world for Device");
			CreateNewWorld(_type, _id, null);
		}

		if (_type == IdType.GAME_CENTER) 
		{
			DebugLogs.D.Log("we are in GC");
			JSONLoader loader = new JSONLoader();
			AuthLoaderTask task = new AuthLoaderTask(loader,SocialManager.Instance.LocalUser.SocialId);
			task.GetHybridRequest();
			task.OnComplete += _task => {
				// A completed request resets the failure count, so later cancels restart the retry
				// schedule at the first delay.
				mCurrentConnectionErrorCnt = 0;

				bool empty = false;
				// The loader's raw text is the literal null when the server holds no world for
				// this id.
				if(loader.RawData == "null")
				{
					DebugLogs.D.Log("is empty world");
					empty = true;
				}

				if(empty)
				{
					HandleAuthWithEmptyWorld(_type, _id);
				}
				else
				{
					string uid;
					var temp = loader.Data.GetProperty ("uid");
					uid = temp.AsString;
					string key = loader.Data.GetProperty("key").AsString;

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
	/// With a cached device session, the type and id are kept in fields for PlayerInfoReceived, and
	/// player_info with links is requested under the device session's authorization. Without one, a
	/// fresh world is created.
	/// </summary>
	protected virtual void HandleAuthWithEmptyWorld(IdType _type, string _id)
	{
		var session = mKeyStorage[IdType.DEVICE_ID];
		if (!string.IsNullOrEmpty(session.SessionId))
		{
			mEmptyType = _type;
			mEmptyId = _id;

			// The handler is subscribed before Execute, and PlayerInfoReceived removes it on its
			// first call.
			Use<IServiceExecutor>().OnPlayerInfoReceived += PlayerInfoReceived;

			Config.Instance.SetAuthorizationInfo(mKeyStorage[IdType.DEVICE_ID].SessionId, mKeyStorage[IdType.DEVICE_ID].AuthKey);
			Use<IServiceExecutor>().Execute("player_info",
			                         new Dictionary<string, object>
									{
										{"users",new List<string>{mKeyStorage[IdType.DEVICE_ID].SessionId}},
										{"links",true}
									});
		}
		else
		{
			CreateNewWorld(_type, SocialManager.Instance.LocalUser.SocialId, null);
		}
	}

	/// <summary>
	/// If the device world already lists a link for the current social network code, a new world is
	/// created. Otherwise the device world is copied to the remembered type and id.
	/// </summary>
	protected void PlayerInfoReceived(AJSValue _response)
	{
		Use<IServiceExecutor>().OnPlayerInfoReceived -= PlayerInfoReceived;
		string deviceId = mKeyStorage[IdType.DEVICE_ID].SessionId;

		if(_response.HasProperty(deviceId) &&
			_response[deviceId].HasProperty("links") &&
			_response[deviceId]["links"].HasProperty(SocialManager.Instance.LocalUser.SocialCode.ToString()))
		{
			CreateNewWorld(mEmptyType, SocialManager.Instance.LocalUser.SocialId, null);
		}
		else
		{
			CopyWorld(IdType.DEVICE_ID, mEmptyType, mEmptyId);
		}
	}

	protected virtual void CopyWorld(IdType _typeFrom, IdType _typeTo, string _id)
	{
		var loader = new JSONLoader();
		var task = new AuthLoaderTask(loader, _id);

		task.SetHybridRequest(mKeyStorage[_typeFrom].SessionId, mKeyStorage[_typeFrom].AuthKey, false);

		task.OnComplete += _task =>
		{
			mCurrentConnectionErrorCnt = 0;

			// The source is read here before the next line replaces it, which is why the target
			// takes the source's auth key and session id while the source slot is emptied.
			mKeyStorage[_typeTo] = new DLSession (_id, mKeyStorage[_typeFrom].AuthKey, mKeyStorage[_typeFrom].SessionId);
			mKeyStorage[_typeFrom] = new DLSession();
			mKeyStorage.LastId = mKeyStorage[_typeTo].Id;
			CallReceived(mKeyStorage[_typeTo]);
		};
		task.OnCancel += OnCancel;
		task.Start();
	}
}
