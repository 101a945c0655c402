using System;

namespace Garsatia.SocialManagement
{
	/// <summary>
	/// Asks the server for world sessions through AuthLoaderTask and reports each answer through the
	/// matching event. A request that fails in transport is sent again after 1 s and 2 s; the third
	/// failure shows the critical error dialog.
	/// </summary>
	public class SessionReceiver : ServiceBase, ISessionReceiver
	{
		private const int MaxFailCount = 3;
		private static readonly float[] RetryDelays = { 1, 2 };

		public event Action<IdType, string> OnHandleEmptyWorld;
		public event Action OnAuthFailed;
		public event Action<ATask> OnSetHybridCancelled;
		public event Action<ATask> OnSetHybridFailed;
		public event Action<DLSession> OnCreateHybrid;
		public event Action<DLSession> OnGetHybrid;
		public event Action OnSetHybrid;
		public event Action<string, DLSession, DLSession> OnCopyWorld;

		public void CreateHybrid(IdType type, string id, bool isFacebook = false)
		{
			Send(id, type, task => task.CreateWorldRequest(isFacebook), task =>
			{
				if (HasError(task))
				{
					RaiseAuthFailed();
					return;
				}
				var session = ReadSession(task, type);
				if (OnCreateHybrid != null)
				{
					OnCreateHybrid(session);
				}
			}, null);
		}

		public void GetHybrid(IdType type, string id, bool isFacebook = false)
		{
			Send(id, type, task =>
			{
				if (isFacebook)
				{
					task.GetHybridFacebookRequest();
				}
				else
				{
					task.GetHybridRequest();
				}
			}, task =>
			{
				if (task.IsEmptyWorld)
				{
					if (OnHandleEmptyWorld != null)
					{
						OnHandleEmptyWorld(type, id);
					}
					return;
				}
				if (HasError(task))
				{
					RaiseAuthFailed();
					return;
				}
				var session = ReadSession(task, type);
				if (OnGetHybrid != null)
				{
					OnGetHybrid(session);
				}
			}, null);
		}

		/// <summary>
		/// Links the current world (the config's hybrid id and key) to the id.
		/// </summary>
		public void SetHybrid(string taskSessionId, IdType type)
		{
			var config = Use<IConfig>();
			var uid = config.UserHybridId;
			var key = config.AuthKey;
			Send(taskSessionId, type, task => task.SetHybridRequest(uid, key, type == IdType.FACEBOOK), task =>
			{
				if (HasError(task))
				{
					if (OnSetHybridFailed != null)
					{
						OnSetHybridFailed(task);
					}
					return;
				}
				if (OnSetHybrid != null)
				{
					OnSetHybrid();
				}
			}, task =>
			{
				if (OnSetHybridCancelled != null)
				{
					OnSetHybridCancelled(task);
				}
			});
		}

		/// <summary>
		/// Binds the world of typeFrom to the id of typeTo on the server.
		/// </summary>
		public void CopyWorld(DLSession typeFrom, DLSession typeTo, string id)
		{
			Send(id, typeTo.SocialType, task => task.SetHybridRequest(typeFrom.SessionId, typeFrom.AuthKey, typeTo.SocialType == IdType.FACEBOOK), task =>
			{
				if (HasError(task))
				{
					RaiseAuthFailed();
					return;
				}
				if (OnCopyWorld != null)
				{
					OnCopyWorld(id, typeFrom, typeTo);
				}
			}, null);
		}

		/// <summary>
		/// A request that failed every try: the player is told and the game reloads from the dialog.
		/// </summary>
		public void OnCancel(ATask task)
		{
			DebugLogs.D.LogException("Sessions", new InvalidOperationException("Session request " + task + " failed. Server connection error."));
			var updater = Use<ISceneUpdater>();
			updater.ShowErrorDialog("criticalErrorMessage", null, ServerError.SERVER_REQUEST_FAILED, updater.ErrorDialogOkPressedHandler);
		}

		private void Send(string id, IdType type, Action<AuthLoaderTask> build, Action<AuthLoaderTask> onComplete, Action<AuthLoaderTask> onCancel, int attempt = 0, float delay = 0)
		{
			var task = new AuthLoaderTask(new JSONLoader(Use<IConfig>().Factory), id, NetworkCode(type), Container);
			build(task);
			task.OnComplete += _ =>
			{
				var data = task.Loader.Data;
				if (data == null || task.IsEmptyWorld)
				{
					onComplete(task);
					return;
				}
				Use<IServerMessageResolver>().ResolveMessage(data, _b => onComplete(task));
			};
			task.OnCancel += _ =>
			{
				if (onCancel != null)
				{
					onCancel(task);
				}
				else if (attempt + 1 < MaxFailCount)
				{
					Send(id, type, build, onComplete, null, attempt + 1, RetryDelays[attempt]);
				}
				else
				{
					OnCancel(task);
				}
			};
			task.Start(delay);
		}

		/// <summary>
		/// The server's code of the network an id of this type belongs to: the game-center type is the
		/// platform's own network (Game Center, Play Games).
		/// </summary>
		private string NetworkCode(IdType type)
		{
			switch (type)
			{
				case IdType.FACEBOOK:
					return SocialNetwork.FB.Code;
				case IdType.GAME_CENTER:
					return Use<ISocialUser>().SocialCode.Code;
				case IdType.DRAGONS_WORLD:
					return SocialNetwork.DW.Code;
				default:
					return SocialNetwork.DEV.Code;
			}
		}

		private static bool HasError(AuthLoaderTask task)
		{
			var data = task.Loader.Data;
			if (data == null || data.IsNull || !data.HasProperty("error_code"))
			{
				return false;
			}
			DebugLogs.D.LogWarning("Sessions", "Session request " + task + " answered error " + data.GetProperty("error_code").AsString);
			return true;
		}

		private static DLSession ReadSession(AuthLoaderTask task, IdType type)
		{
			var data = task.Loader.Data;
			return new DLSession(task.Id, data.GetProperty("key").AsString, data.GetProperty("uid").AsString, type);
		}

		private void RaiseAuthFailed()
		{
			if (OnAuthFailed != null)
			{
				OnAuthFailed();
			}
		}
	}
}
