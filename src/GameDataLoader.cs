/*
 * Collects game actions into a BatchStorage and sends them to the server through a
 * ServerLoaderQueue: on initial load, on room switch, when the batch fills or an action asks for
 * it, and on a timer in Update. Flags shared across the handlers coordinate this.
 * _uploadInProgress blocks new sends while a request is pending, _errorOccured blocks them after
 * an error status until an error-free response, and _shouldFlush defers a save requested during an
 * upload. Completion handlers clear the sent part of the batch, process shared commands and unused
 * services, retry failed commands with long hashes, and count failures toward a connection-lost
 * dialog. OnContainerSet must run first, because it creates the queue and the storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Garsatia.SocialManagement;
using Facebook.Unity;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;
using Scripts.Common.Helpers;

using Ionic.Zlib;
using Utils;

using UnityEngine;


using Core.Shared;


using Guilds.WebRequests;


public class GameDataLoader : ServiceBase, IViewService, IResettable, IGameDataLoader
{
	public event Action<string> StatusChanged;
	public event Action<string> OnReload;
	public event Action onComplete;
	public event Action<bool> OnSendActionsCompleted;
	public event Action onTimerFail;
	public bool SwitchRoomInProgress { get; set; }

	public enum MessageStatus
	{
		MESSAGE,
		ERROR
	}

	/// <summary>
	/// Number of consecutive failures that triggers the connection-lost dialog; the counter then
	/// restarts at zero.
	/// </summary>
	private const int MAX_FAIL_COUNT = 3;
	ServerLoaderQueue _queue;
	BatchStorage _batchStorage;
	/// <summary>
	/// Batch size from config; reaching it in UploadAction sends the batch at once.
	/// </summary>
	int _maxCommands;
	/// <summary>
	/// Time.time value at or after which Update may send the batch.
	/// </summary>
	private float _nextUpdate;
	/// <summary>
	/// Set by every send attempt, so the next Update restarts the delay instead of sending.
	/// </summary>
	bool _resetTimer;
	/// <summary>
	/// Consecutive failed requests; any completed request resets it.
	/// </summary>
	int _currentConnectionErrorCnt;
	private bool _uploadInProgress;
	/// <summary>
	/// Set by an error status or a long-hash retry; while true SendActionsToServer returns null,
	/// and only an error-free response clears it.
	/// </summary>
	private bool _errorOccured;

	/// <summary>
	/// Save requested while an upload was running; it runs only after an error-free response.
	/// </summary>
	private bool _shouldFlush = false;
	/// <summary>
	/// Resolved from the container on each access.
	/// </summary>
	private IServiceExecutor _executor { get { return Use<IServiceExecutor>(); } }


	public override void OnContainerSet()
	{
		base.OnContainerSet();

		_maxCommands = Use<IConfig>().BatchSize;
		_queue = new ServerLoaderQueue();
		_batchStorage = new BatchStorage(Use<IConfig>().SendBatchOnStart);

		// Registers this instance as the global transport.
		Locator.Transport = this;
	}

	public void UploadAction(GameAction action)
	{
		_batchStorage.storeAction(action);

		SendStatus(string.Format("Batch {0}/{1}", _batchStorage.savedActionsLength(), _maxCommands), MessageStatus.MESSAGE);
		DebugLogs.D.Log("SharedLogic", string.Format("Batch {0}/{1}", _batchStorage.savedActionsLength(), _maxCommands));

		// Sending from here happens only on the player's local map; elsewhere actions wait.
		// Example: with BatchSize 10 the tenth stored action sends the batch, and so does any
		// immediate command.
		if (SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
		{
			if (_batchStorage.savedActionsLength() >= _maxCommands || action.ImmediateCommand)
			{
				SendActionsToServer();
			}
		}
	}

    public GameAction FirstSharedAction
    {
        get { return _batchStorage.GetFirstSharedAction(); }
    }

	public ServerLoaderTask Init()
	{
		var batch = new List<GameAction>();
		// The batch saved in player preferences is resent only when sending on start is enabled
		// and no upload is running; otherwise the init request carries no actions.
		if (Container.Use<IConfig>().SendBatchOnStart && !_uploadInProgress)
		{
			batch = _batchStorage.GetStoredBatch();
			if (batch.Any())
			{
				DebugLogs.D.Log("Loading", "used stored batch in init: " + batch);
			}
		}

		Use<IDataCenter>().Clear(false);
		
		var same_device = false;
		var errorMessage = string.Empty;
		ServerLoaderTask result = null;
		try
		{
			result = _queue.MakeServerRequest(Container, Container.Use<IConfig>().InitRoute, Container.Use<IConfig>().UserId, batch, null, true, same_device);
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
			errorMessage = ex.Message;
		}
		// A failed request build is reported as a plain message, so it does not set _errorOccured,
		// and null is returned.
		if (result != null && string.IsNullOrEmpty(errorMessage))
		{
			result.OnComplete += OnServerRequestComplete;
			result.OnCancel += OnServerRequestFail;
		}
		else
		{
			SendStatus(errorMessage, MessageStatus.MESSAGE);
		}
		return result;
	}

	public ServerLoaderTask SwitchRoom(UserId hybridId)
	{
		// Blocks the Update timer while the room switch runs.
		SwitchRoomInProgress = true;

		var errorMessage = string.Empty;
		
		//clear all data in resources service
		ResourceStorage.Instance.ClearCounters();
		Use<ResourceLoader>().Uninit();

		var batch = new List<GameAction>();
		if (Container.Use<IConfig>().SendBatchOnStart)
		{
			// While an upload is running, only the actions stored after its boundary are sent and
			// the boundary moves to the end; otherwise the whole list is sent and the boundary is
			// set.
			if (_uploadInProgress)
			{
				var newActions = _batchStorage.getNewActions();
				if (newActions.Count > 0)
				{
					batch = newActions;
					DebugLogs.D.Log("Loading", "used new actions in switch room: " + batch);
				}
			}
			else if (_batchStorage.savedActionsLength() > 0)
			{
				batch = _batchStorage.getActions();
				DebugLogs.D.Log("Loading", "used whole batch in switch room: " + batch);
			}
		}
		Use<IDataCenter>().Clear(true);

		ServerLoaderTask result = null;

		try
		{
			var additionalParams = new Dictionary<string, object> 
			{
				{"room_number", 0}, {"map_social_id", hybridId}
			};
			// The request targets the map owner, or the player when no owner is set.
			result = _queue.MakeServerRequest(Container, Container.Use<IConfig>().SwitchRoute, SocialManager.Instance.MapOwnerId.IsEmpty ? Container.Use<IConfig>().UserId : SocialManager.Instance.MapOwnerId, batch, additionalParams, true, false);
		}
		catch (Exception ex)
		{
			errorMessage = ex.Message;
		}
		if (result != null && string.IsNullOrEmpty(errorMessage))
		{
			result.OnComplete += OnServerRequestComplete;
			result.OnCancel += OnServerRequestFail;
		}
		else
		{
			// Unlike Init, a failure here is an error status, which blocks further sends and
			// triggers a reload notice.
			SendStatus(errorMessage, MessageStatus.ERROR);
		}
		return result;
	}

	public void SaveActions()
	{
		_batchStorage.WriteToLocalDrive();
	}

	public ServerLoaderTask SaveGameDataImmidiately(bool force = false)
	{
		// During an upload the save is deferred; ProcessResolvedServerMessage runs it after a
		// clean response.
		if (_uploadInProgress)
        {
			_shouldFlush = true;
            return null;
        }
        
        // With force set, an empty batch is still sent. When sending on start is disabled, nothing
        // is sent and no event fires.
        if (_batchStorage.savedActionsLength() > 0 || force)
        {
			if (Container.Use<IConfig>().SendBatchOnStart)
            {
                return SendActionsToServer();
            }
        }
        else
        {
            // With nothing to send, completion is reported at once as success.
            if (onComplete != null)
            {
                onComplete();
            }
            if (OnSendActionsCompleted != null)
            {
                OnSendActionsCompleted(true);
            }
        }
		return null;
	}

	public void Update()
	{
		var currentTime = Time.time;
		if (_uploadInProgress || SwitchRoomInProgress)
		{
			return;
		}
		// After a send attempt the delay restarts from now. Example: with BatchDelay 5 and a send
		// at time 12, the next check is at 17.
		if (_resetTimer)
		{
			_resetTimer = false;
			_nextUpdate = currentTime + Container.Use<IConfig>().BatchDelay;
			return;
		}
		if (_nextUpdate <= currentTime)
		{
			_nextUpdate = currentTime + Container.Use<IConfig>().BatchDelay;

			if (SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP)
			{
				if (_batchStorage.savedActionsLength() > 0 && Container.Use<IConfig>().SendBatchOnStart)
				{			
					SendActionsToServer();
				}
			}
		}
	}

	private ServerLoaderTask SendActionsToServer()
	{
		// Set before the guards, so even a refused attempt restarts the Update delay.
		_resetTimer = true;
		if (_uploadInProgress || _errorOccured)
		{
			return null;
		}
		Container.Use<ISocialReportManager>().SendReportExperienceToGameCenterIfChanged();
		_uploadInProgress = true;

		SendStatus("Sending...", MessageStatus.MESSAGE);

		// getActions also marks the boundary that clearLast uses after completion.
		List<GameAction> actionList = _batchStorage.savedActionsLength() > 0 ? _batchStorage.getActions() : new List<GameAction>();
		
		var errorMessage = string.Empty;
		ServerLoaderTask result = null;
		
		try
		{

			result = _queue.MakeServerRequest(Container, Container.Use<IConfig>().BatchRoute, SocialManager.Instance.MapOwnerId.IsEmpty ? Container.Use<IConfig>().UserId : SocialManager.Instance.MapOwnerId, actionList, null, true, false);
		}
		catch (Exception e)
		{
			errorMessage = e.Message;
		}
		
		if (result != null && string.IsNullOrEmpty(errorMessage))
		{
			// Only batch requests get OnFinalize and the send-result handlers, which raise
			// OnSendActionsCompleted.
			result.OnComplete += OnServerRequestComplete;
			result.OnComplete += UnusedServicesHandler;
			result.OnFinalize += OnSendActionsProcessed;
			result.OnCancel += OnServerRequestFail;
			result.OnCancel += OnSendActionsFailed;
		}
		else
		{
			// A request that could not be built counts as a failed send; the upload flag is cleared
			// and the error status is reported.
			OnSendActionsFailed(null);
			_uploadInProgress = false;
			SendStatus(errorMessage, MessageStatus.ERROR);
		}

		return result;
	}

	private void OnServerRequestComplete(ATask task)
	{
		var loaderTask = task as ServerLoaderTask;
		if (loaderTask == null)
		{
			throw new Exception("Not a ServerLoaderTask");
		}

		// Handlers are detached so that a task fires them once; UnusedServicesHandler may already
		// have detached itself.
		loaderTask.OnComplete -= UnusedServicesHandler;
		loaderTask.OnComplete -= OnServerRequestComplete;
		loaderTask.OnCancel -= OnServerRequestFail;

		if (onComplete != null)
		{
			onComplete();
		}

		// Any completed response resets the failure count and frees the upload slot before its
		// content is checked for errors.
		_currentConnectionErrorCnt = 0;
		_uploadInProgress = false;

		// Remember about first shared action in batch, before clenaing batch
		GameAction firstSharedAction = FirstSharedAction;
		_batchStorage.clearLast();

		// Publish that shared command was executed on server
		Use<IEventDispatcher>().Publish<SharedCommandExecutedEvent>(new SharedCommandExecutedEvent(firstSharedAction));

		// ProcessSharedCommands is called after ResolveMessage returns, whether or not its
		// callback has already run; the callback decides retries and status.
		Container.Use<IServerMessageResolver>().ResolveMessage(loaderTask.Loader.Data, (result) => ProcessResolvedServerMessage(result, loaderTask));

		ProcessSharedCommands(loaderTask.Loader.Data, firstSharedAction);
	}

	void ProcessSharedCommands(AJSValue data, GameAction sharedAction)
	{
		// Only a JSON object response is examined.
		if (data == null || data.IsNull || !data.IsObject)
		{
			return;
		}

		var isSharedCommandFailed = data.HasProperty("failed_command");
		var isSharedServicesFailed = data.HasProperty("failed_services");
		var isSharedServerCommandFailed = data.HasProperty("failed_server_commands");

		// The shared action counts as accepted unless the response names a failed command.
		if (sharedAction != null && !isSharedCommandFailed)
		{
			Use<ISharedController>().SharedCommandAccepted(sharedAction);
		}

		// Guild data is applied to state whether or not a shared action was sent, wrapped as
		// {"gamedata":{"guild":...}} so that only the guild part is set.
		if (data.HasProperty("gamedata") && data["gamedata"].HasProperty("guild"))
		{
			var jsValueUtil = JsHelper.JSValueUtil(Use<IConfig>().Factory);
			var tempValue = jsValueUtil.ConvertToJsValue(new Dictionary<string, object>
                                                               {
                                                                   {"gamedata", new Dictionary<string, object>()}
                                                               });
			tempValue["gamedata"].SetProperty("guild", data["gamedata"]["guild"]);
			Use<ISharedController>().UnconditionalDataSetToState(tempValue);
		}

		if (sharedAction != null)
		{
			if (isSharedCommandFailed)
			{
				// Critical error codes are also logged as errors before the conflict is reported.
				var jsError = data.GetProperty("failed_command_result");
				var result = Use<IModelParser>().Parse<ExecuteResult>(jsError);
                if (result.ErrorCode.IsCritical())
                {
                    DebugLogs.D.LogError("Services", result.Error);
                }
				Use<ISharedController>().SharedCommandConfilicted(sharedAction.Name, sharedAction.Params, result.ErrorCode);
			}

			if (isSharedServicesFailed)
			{
				Use<ISharedController>().SharedServicesFailed(sharedAction.Name, sharedAction.Params, data["failed_services"]);
			}

			if (isSharedServerCommandFailed)
			{
				Use<ISharedController>().ServerCommandFailed(sharedAction.Name, sharedAction.Params, data["failed_server_commands"]);
			}
		}
	}

    private void ProcessResolvedServerMessage(bool result, ServerLoaderTask task)
    {
        // When the message was not resolved, only the complete handler runs.
        if (result)
        {
            string errorMessage = null;
            string errorType = null;
            if (task.HasErrors(ref errorMessage, ref errorType, true))
            {
                // Error types not matched below keep this true and end in an error status.
                var needRepeatRequest = true;
                switch (errorType)
                {
                    case "command_failed":
                        // A failure with short hashes is resent once with long hashes. The old
                        // task leaves the queue, the retry inherits its complete handler and the
                        // same completion handlers, and _errorOccured blocks other sends
                        // meanwhile. The status is then only a message. Without short hashes the
                        // failure becomes an error status.
                        if (task.ShortHashUsed) //If Shordhashes was used retry with longhashes
                        {
                            _errorOccured = true;
                            needRepeatRequest = false;
                            DebugLogs.D.Log("Request", string.Format("Retrying \"{0}\" with long hash",task.ActionName));
                            var retryTask = _queue.MakeServerRequest(Container, task.ActionName, task.LocationOwnerId, task.Batch, task.AdditionalParams, false, true);
                            _queue.RemoveTaskFromQueue(task);
                            retryTask.CompleteHandler = task.CompleteHandler;

                            if (retryTask.ActionName == Container.Use<IConfig>().BatchRoute)
                            {
                                retryTask.OnComplete += UnusedServicesHandler;
                            }
                            retryTask.OnComplete += OnServerRequestComplete;
                            retryTask.OnCancel += OnServerRequestFail;
                        }
                        break;
					// Authentication failures clear the cached social login, then go on to the
					// error status.
					case "auth_failed":
					case "unknown_user":
						Use<ISocialNetworkAuthenticateManager>().ClearCache();
						break;
                    case "invalid_client_version":
                        // This case returns without status, flush or complete handler. The dialog
                        // opens the update URL and reloads, or reports an error when no URL is
                        // configured.
                        Locator.Updater.ShowErrorDialog(errorMessage, "new_update_title", ServerError.NONE, () =>
                        {
                            if (!string.IsNullOrEmpty(Container.Use<IConfig>().UpdateURL))
                            {
                                Application.OpenURL(Container.Use<IConfig>().UpdateURL);
                                Locator.Updater.ReloadApp(ReloadResaon.DepricatedClientVersion, true);
                            }
                            else
                            {
                                SendStatus(errorMessage, MessageStatus.ERROR);
                            }
                        });
                        return;
                    case "invalid_script_version":
                        // Script-version and skippable-services errors hand over to a game data
                        // reload and also return early.
                        Locator.Updater.GameDataReload(errorMessage, "need_restart_title", ServerError.NONE);
                        return;
                    case "prepare_skippable_services_error":
                        Locator.Updater.GameDataReload(errorMessage, "need_restart_title", ServerError.NONE);
                        return;
                }

				// Clearing the flag here means a deferred save never runs after an error response.
				_shouldFlush = false;
				SendStatus(errorMessage, needRepeatRequest ? MessageStatus.ERROR : MessageStatus.MESSAGE);
			}
			else
			{
				// An error-free response lifts the send block set by errors and retries.
				_errorOccured = false;
				_queue.RemoveTaskFromQueue(task);
				SendStatus("Sent", MessageStatus.MESSAGE);
			}
			if (_shouldFlush)
			{
				SaveGameDataImmidiately();
				_shouldFlush = false;
			}
		}

		// The complete handler also runs for unresolved messages, with result false.
		if (task.CompleteHandler != null)
		{
			task.CompleteHandler(task, result);
		}
	}

	private void OnSendActionsProcessed(ATask task)
	{
		// Success is reported only for finalizable tasks; the handler detaches itself first.
		var finalizableTask = task as AFinalizableTask;
		if (finalizableTask != null)
		{
			finalizableTask.OnFinalize -= OnSendActionsProcessed;
			if (OnSendActionsCompleted != null)
			{
				OnSendActionsCompleted(true);
			}
		}
	}

	private void OnSendActionsFailed(ATask task)
	{
		// Accepts null when the request could not be built.
		if (task != null)
		{
			task.OnCancel -= OnSendActionsFailed;
		}

		if (OnSendActionsCompleted != null)
		{
			OnSendActionsCompleted(false);
		}
	}

	private void OnServerRequestFail(ATask task)
	{
		var loadTask = task as ServerLoaderTask;
		if (loadTask == null)
		{
			throw new Exception("Not a ServerLoaderTask");
		}

		loadTask.OnComplete -= UnusedServicesHandler;
		loadTask.OnComplete -= OnServerRequestComplete;
		loadTask.OnCancel -= OnServerRequestFail;

		if (loadTask.Loader.ErrorCode == LoaderErrorCode.TIMEOUT && onTimerFail != null)
		{
			onTimerFail();
		}

		_queue.RemoveTaskFromQueue(loadTask);
		_uploadInProgress = false;
		// Failures escalate: with MAX_FAIL_COUNT 3, the first failure is logged and the second is
		// logged as a warning, both as plain messages that do not block sending. The third shows
		// the connection-lost dialog as an error status and resets the count.
		_currentConnectionErrorCnt++;
		if (_currentConnectionErrorCnt >= MAX_FAIL_COUNT)
		{
			_currentConnectionErrorCnt = 0;
			SendStatus("criticalErrorMessage", MessageStatus.ERROR);
			DebugLogs.D.LogError("Request", "RequestFail: " + loadTask.Loader.ErrorMessage);

			Use<ISceneUpdater>().ShowErrorDialog("internetConnectionLostMessage", null, ServerError.SERVER_REQUEST_FAILED, Use<ISceneUpdater>().ErrorDialogOkPressedHandler);
		}
		else if (_currentConnectionErrorCnt == MAX_FAIL_COUNT - 1)
		{
			SendStatus(loadTask.Loader.ErrorMessage, MessageStatus.MESSAGE);
			DebugLogs.D.LogWarning("Request", "RequestFail: " + loadTask.Loader.ErrorMessage);
		}
		else
		{
			SendStatus(loadTask.Loader.ErrorMessage, MessageStatus.MESSAGE);
			DebugLogs.D.Log("Request", "RequestFail: " + loadTask.Loader.ErrorMessage);
		}
	}

	public void UnusedServicesHandler(ATask task)
	{
		var loadTask = task as ServerLoaderTask;

		if (loadTask == null)
		{
			throw new Exception("task must be ServerLoaderTask in UnusedServicesHandler");
		}

		// Detached before the options check, so a response that arrives before options are ready
		// has its services ignored.
		loadTask.OnComplete -= UnusedServicesHandler;

		//Dirty, but wait until options are initialised, because of startup try to find not initialised service (show group)
		if (!Use<ISharedController>().IsOptionsInitialized)
		{
			return;
		}
		
		var data = loadTask.Loader.Data;
		if (!data.HasProperty("services"))
		{
			return;
		}
		
		var unusedServiceData = new List<UnusedServiceData>();
		
		// Adds one entry per id under each service name. Example: {"services":{"a":{"1":x,"2":y}}}
		// yields two entries for the service mapped from "a".
		var names = data["services"].GetPropertyNames();
		foreach (var name in names)
		{
			var serviceData = data["services"][name];
			var servicesIdList = serviceData.GetPropertyNames();
			
			foreach (var id in servicesIdList)
			{
				unusedServiceData.Add(new UnusedServiceData(MessageAttribute.GetEnumByMessage<CustomService>(name), serviceData[id], Container));	
			}
		}
		
		_executor.ProcessUnusedServices(unusedServiceData);
	}
	
	public void SendStatus(string status, MessageStatus reloadStatus)
	{
		// An error status blocks further sends through _errorOccured and notifies the scene
		// updater and OnReload listeners; StatusChanged fires for every status.
		if (reloadStatus == MessageStatus.ERROR)
		{
			_errorOccured = true;
			Container.Use<ISceneUpdater>().GameDataLoaderOnReload(status);
			if (OnReload != null)
			{
				OnReload(status);
			}
		}

		if (StatusChanged != null)
		{
			StatusChanged(status);
		}
	}
	
	public void Reset()
	{
		// Replaces the queue, drops OnSendActionsCompleted listeners and writes the current
		// snapshot to player preferences; the storage and its list are kept.
		_queue = new ServerLoaderQueue();
		OnSendActionsCompleted = null;
		_batchStorage.Dispose();
	}
}
