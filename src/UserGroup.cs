/*
 * Fetches the user's group id from the server and passes it to every caller. GetId answers at once
 * from the cached GroupId; otherwise it queues the callback and starts a single UserGroupTask if
 * none is running. When the task completes, the server message is resolved and the id is parsed
 * from the response. A failed task creation, or a cancelled or failed request, calls every queued
 * callback with null. Init must supply the session and user ids before the first GetId, because
 * the task reads them when it is built.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core;
using Garsatia.SocialManagement;


public class UserGroup : ServiceBase, IUserGroup
{
	private UserGroupTask _task;
	private readonly LinkedList<IdCallback> _callbackQueue = new LinkedList<IdCallback>();
	private string _sessionId;
	private string _userId;

	public UserGroup()
	{
	}

	public string GroupId { get; private set; }

	public void Init(string sessionId, string userId)
	{
		_sessionId = sessionId;
		_userId = userId;
	}

	public void GetId(IdCallback callback)
	{
		if (GroupId != null)
		{
			callback(GroupId);
			return;
		}

		_callbackQueue.AddLast(callback);

		// A request is already running, so this callback waits in the queue for its result.
		if (_task != null)
		{
			return;
		}

		try
		{
			_task = new UserGroupTask(new JSONLoader(Use<IConfig>().Factory), _sessionId, _userId, Container);
		}
		catch (Exception e)
		{
			HandleError(string.Format("Error while create reauest: '{0}'", e.Message));
		}

		if (_task == null)
		{
			return;
		}

		// HandlTaskComplete is subscribed before UnregisterTask so it still sees _task set when it
		// reads the loader.
		_task.OnComplete += HandlTaskComplete;
		_task.OnComplete += UnregisterTask;

		_task.OnCancel += HandleTaskCancel;
		_task.OnCancel += UnregisterTask;

		_task.Start();
	}

	private void HandlTaskComplete(ATask _task)
	{
		AJSValue response = this._task.Loader.Data;

		//!!! ResolveMessage може и вызвать onServerError в сессии, если нет мира после блокировки и сделать рестарт приложения! поэтому не читать кеш собранный групп айди, а брать его из response.
		Use<IServerMessageResolver>().ResolveMessage(response, (_b) =>
															{
																// A response that is neither a string nor a number
																// leaves GroupId null, so the listeners get null.
																if (response.IsString)
																	GroupId = response.AsString;
																else if (response.IsNumber)
																    GroupId = response.AsNumber.ToString();

																NotifyListeners(GroupId);
																Use<IConfig>().Factory.ReleaseObject(response);
															});
	}

	private void HandleError(string mesage)
	{

		NotifyListeners(null);
	}

	private void NotifyListeners(string id)
	{
		foreach (var callback in _callbackQueue)
		{
			callback(id);
		}

		// Clearing after the loop means each queued callback runs exactly once per result.
		_callbackQueue.Clear();
	}

	private void HandleTaskCancel(ATask task)
	{
		HandleError(string.Format("Request {0} was canseled", Use<IConfig>().GroupRoute));
	}

	private void UnregisterTask(ATask task)
	{
		task.OnComplete -= HandlTaskComplete;
		task.OnComplete -= UnregisterTask;
		task.OnCancel -= HandleTaskCancel;
		task.OnCancel -= UnregisterTask;

		if (_task == task)
		{
			_task = null;
		}
	}

	public void Reset()
	{
		// Queued callbacks are dropped without being called, and the stopped task raises neither
		// complete nor cancel.
		if (_task != null)
		{
			_task.Stop();

			_task.OnComplete -= HandlTaskComplete;
			_task.OnComplete -= UnregisterTask;

			_task.OnCancel -= HandleTaskCancel;
			_task.OnCancel -= UnregisterTask;

			_task = null;
		}
		GroupId = null;
		_callbackQueue.Clear();
	}



	#region Nested classes

	private class UserGroupTask : AAsyncTask
	{
		private readonly Network.WebRequestBridge.AWebRequest _request;
		private readonly JSONLoader _loader;
		private readonly IServiceContainer _container;

		public UserGroupTask(JSONLoader loader, string sessionId, string locationOwnerId, IServiceContainer container)
		{
			_loader = loader;
			_container = container;

			// Asks for the group of locationOwnerId in room 0 under the given session.
			var formData = new Dictionary<string, string>
						   {
								{"location_owner_id", locationOwnerId},
								{"location_room_id", "0"},
								{"sq_session_id", sessionId}
						   };

			var groupRouteUrl = _container.Use<IConfig>().GetRouteURL(_container.Use<IConfig>().GroupRoute);

			HTTPRequest newReq = new JsonGameRequest(groupRouteUrl, formData, _container);

			_request = newReq.ToWebRequest();
		}

		public override int Priority
		{
			get { return 0; }
		}

		public override void Start()
		{
			base.Start();
			_loader.OnComplete += Finish;
			_loader.OnError += OnError;
			_loader.Load(_request, _container.Use<IConfig>().GroupRoute);
		}

		public override void Stop()
		{
			_loader.Close();
			UnInit();
		}

		public JSONLoader Loader
		{
			get { return _loader; }
		}


		private void UnInit()
		{
			_loader.OnComplete -= Finish;
			_loader.OnError -= OnError;
		}

		/// <summary>
		/// Unsubscribing before completing makes a loader event end the task only once; loader
		/// errors surface as a cancel.
		/// </summary>
		private void Finish(RequestLoader loader)
		{
			UnInit();
			CallComplete();
		}

		private void OnError(RequestLoader loader)
		{
			UnInit();
			CallCancel();
		}
	}

	public delegate void IdCallback(string id);

	#endregion
}
