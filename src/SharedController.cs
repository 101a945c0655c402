/*
 * Drives scripted shared logic for the client. It loads the initial state or a room switch from
 * the server, runs named actions through a script context, and reports conflicts. Init,
 * InitSwitchRoom and SwitchRoom each start a loader task and hook complete and cancel handlers. On
 * success, HandleResponse syncs clocks and session, feeds the server data to the context, commits
 * the environment and dispatches the changes. OnAction stamps parameters, runs the script, commits
 * or rolls back the environment and hands the action to the loader for upload, while the server's
 * replies return through SharedCommandAccepted, SharedCommandConfilicted and the failure methods.
 * Init and room-switch retries share one error counter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Core;
using System.Text;
using Core.Shared;
using Garsatia.Core.Config;
using Guilds.Models.Services;
using Guilds.Parsing;
using Scripts.Common.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Tools;
using UnityEngine;

public class SharedController : ServiceBase, ISharedController, IUnusedServicesProcessedListener, IResettable, IServiceBase, IModelService
{
    /// <summary>
    /// Upper bound on conflicted shared commands re-run in a row. SharedCommandConfilicted compares
    /// with &gt;, so after six successful re-runs the seventh conflict is reported as
    /// MaxConflictCount.
    /// </summary>
    private const int _maxConflicts = 5;

    /// <summary>
    /// Name of the action being executed. It is non-null only inside SafeOnActionInternal, which is
    /// how OnAction detects an action started from within another and how Executing reports work in
    /// progress.
    /// </summary>
    private string _currentAction;

    /// <summary>
    /// Last room target, kept so the parameterless SwitchRoom retry can repeat the request.
    /// </summary>
    Guilds.Models.UserId _goToHybrid;

    /// <summary>
    /// Task of the pending init or init-switch-room request. Init refuses to start while it is set,
    /// and InitCompleteHandler checks that the completing task is this one.
    /// </summary>
    private ServerLoaderTask _initTask;

    /// <summary>
    /// Consecutive failures, shared by init and switch-room retries. It indexes _errorTimes and is
    /// reset to zero by either complete handler.
    /// </summary>
    private int _errorCount;

    private ISharedContext _context;

    private ISharedEnvironment _environment;

    /// <summary>
    /// Conflicts re-run since the last accepted command or reported conflict; compared against
    /// _maxConflicts.
    /// </summary>
    private int _conflictCount;

    /// <summary>
    /// Actions queued by OnActionAfterBatch until the loader reports a successful send.
    /// </summary>
    private readonly List<CommandArgs> _batchDelayedCommands = new List<CommandArgs>();

    /// <summary>
    /// Retry delay by failure count: the first failure waits 1 and the second waits 2.
    /// </summary>
    private readonly Dictionary<int, float> _errorTimes = new Dictionary<int, float> { { 1, 1f }, { 2, 2f }, { 3, 4f } };


    public event Action OnSwitchRoomCompleted;

    public event Action InitCompleted;

    public event Action InitFailed;

    /// <summary>
    /// Raised after every OnAction that reaches execution, whether or not the action succeeded,
    /// with the parameters as stamped.
    /// </summary>
    public event Action<string, Dictionary<string, object>> OnEventProcessingComplete;

    public event Action UnusedServicesProcessed;

    /// <summary>
    /// Raised just before OnAction throws because an action was started while another was
    /// executing.
    /// </summary>
    public event Action OnRecursiveActionCallError;

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        DebugLogs.D.Log("Loading", "Context created");
        Locator.SharedController = this;
    }

    /// <summary>
    /// Options come from the data center, so this turns true once that model has been loaded.
    /// </summary>
    public bool IsOptionsInitialized
    {
        get { return Options != null; }
    }

	OptionsModel Options
	{
        get { return Use<IDataCenter>().OptionsModel; }
	}
    /// <summary>
    /// Falls back to 0 before options are loaded.
    /// </summary>
    public double LastCommandTime
    {
        get
        {
            return Options != null ? Options.LastCommandTime : 0;
        }
    }

    /// <summary>
    /// Returns the controller to its pre-init state. StopForObject cancels any ReInit or SwitchRoom
    /// retry scheduled with this object, ClearInitTask detaches the pending task, and both loaders
    /// are reset in the container. InitCompleted, InitFailed, OnEventProcessingComplete and
    /// UnusedServicesProcessed keep their subscribers.
    /// </summary>
    public void Reset()
    {
        IsInitialized = false;
        OnSwitchRoomCompleted = null;
        OnRecursiveActionCallError = null;
        Use<CoroutineDispatcher>().StopForObject(this);
        ClearInitTask();
        Container.Reset<IGameDataLoader>();
        Container.Reset<ISharedLogicLoader>();
    }

    /// <summary>
    /// Detaches the complete handler and both init cancel handlers before dropping the reference. A
    /// late completion or cancel of the abandoned task then no longer reaches InitCompleteHandler,
    /// OnError or OnInitSwitchRoomError.
    /// </summary>
    void ClearInitTask()
    {
        if (_initTask != null)
        {
            _initTask.CompleteHandler = null;
            _initTask.OnCancel -= OnError;
            _initTask.OnCancel -= OnInitSwitchRoomError;
        }
        _initTask = null;
    }

    public bool Executing
    {
        get { return _currentAction != null; }
    }

    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Queues an action to run after the current batch has been sent. Removing the handler before
    /// adding it keeps exactly one subscription however many actions are queued, so each queued
    /// action is replayed once.
    /// </summary>
    public void OnActionAfterBatch(string name, Dictionary<string, object> _params)
    {
        CommandArgs commandArgs = new CommandArgs { Name = name, Parameters = _params };
        _batchDelayedCommands.Add(commandArgs);
        Use<IGameDataLoader>().OnSendActionsCompleted -= SendActionsCompleted;
        Use<IGameDataLoader>().OnSendActionsCompleted += SendActionsCompleted;
        var task = Use<IGameDataLoader>().SaveGameDataImmidiately();
        // An empty batch counts as sent at once (the loader raises the event). While an upload
        // runs there is no task either: the queue waits for the flush that follows it.
        if (task == null)
        {
            SendActionsCompleted(false);
        }
    }

    /// <summary>
    /// Returns false without running when a room switch is in progress or the clock is invalid. It
    /// throws when called while another action is executing, and otherwise returns whether the
    /// script's error code is OK. Because the name is recorded only during execution, an action
    /// triggered from inside a script call hits the recursion check.
    /// </summary>
    public bool OnAction(string name, Dictionary<string, object> _params, bool isServerCommand = false)
    {
        if (CheckSwitchRoomInProgress())
        {
            DebugLogs.D.Log(Tags.Common, string.Format("event {0} skipped due to room switching in progress", name));
            return false;
        }

        if (_currentAction != null)
        {
            if (OnRecursiveActionCallError != null)
            {
                OnRecursiveActionCallError();
            }
            throw new Exception(string.Format("Action \"{0}\" called by Action \"{1}\"", name, _currentAction));
        }

        // CheckIsValidTime returns true when the time provider reports the time as invalid; the
        // app is then sent to a game-data reload instead of running the action.
        if (CheckIsValidTime())
        {
            RunGameDataReload();
            return false;
        }

        // OnEventProcessingComplete fires for failed results too; only the early returns and the
        // recursion exception skip it.
        var res = SafeOnAction(name, _params, isServerCommand);
        if (OnEventProcessingComplete != null)
        {
            OnEventProcessingComplete(name, _params);
        }
        return res.IsOk();
    }

    /// <summary>
    /// Must run before any action, query or response handling, since those use _context and
    /// _environment. The context is fetched for the current user group id.
    /// </summary>
    public void CreateContextAndEnv()
    {
        _context = Use<ISharedLogicLoader>().GetContext(Use<IUserGroup>().GroupId);
        _environment = Use<ISharedLogicLoader>().GetEnvironment();
    }

    /// <summary>
    /// Logs the start of the init loading step, then starts the loader's init request and hooks it.
    /// If the loader returns no task, nothing is hooked and IsInitialized stays unchanged. On
    /// completion the task data is released after InitCompleteHandler, and IsInitialized is set
    /// even when the task completed without success.
    /// </summary>
    public void Init()
    {
        UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._064_init_request.ToString(), "000", "0" });
        TimeTracker.Instance.Start(EvtLoadingSender.LoadingEvent._064_init_request.ToString());

        // A second Init while a task is pending is an error. OnError and InitCompleteHandler clear
        // _initTask first, so the retry from ReInit passes this check.
        if (_initTask != null)
        {
            throw new Exception("INIT DOESNT FINISH!");
        }

        _initTask = Use<IGameDataLoader>().Init();

        if (_initTask != null)
        {
            _initTask.CompleteHandler = (_task, _success) =>
            {
                InitCompleteHandler(_task, _success);

                UnintTask(_task);

                IsInitialized = true;
                Use<IActiveEventsHolder>().UpdateCurrentEvents();
            };

            _initTask.OnCancel += OnError;
        }
    }

    /// <summary>
    /// Init variant that loads the room identified by hybridId as the first state. Unlike
    /// SwitchRoom, it does not check SwitchRoomInProgress, and it stores the task in _initTask
    /// because InitCompleteHandler throws unless the completing task is _initTask.
    /// SwitchRoomCompleteHandler gets false since InitCompleteHandler has already handled the data.
    /// Failures go to OnInitSwitchRoomError, which does not retry.
    /// </summary>
    public void InitSwitchRoom(Guilds.Models.UserId hybridId)
    {
        _goToHybrid = hybridId;

        Container.Use<ISocialManager>().SetNewMapOwner(hybridId);
        _initTask = Use<IGameDataLoader>().SwitchRoom(hybridId);

        if (_initTask == null)
        {
            return;
        }

        _initTask.CompleteHandler = (task, success) =>
        {
            Container.Use<ISocialManager>().ApplyMapOwner();
            InitCompleteHandler(task, success);
            SwitchRoomCompleteHandler(task, success, false);
            UnintTask(task);
        };
        _initTask.OnCancel += OnInitSwitchRoomError;
    }

    /// <summary>
    /// Returns null, without changing state, when a switch is already in progress, so the caller
    /// has no task to wait on. Otherwise it records the target for retries and hooks
    /// SwitchRoomCompleteHandler, which handles the response data, and OnSwitchRoomError for
    /// delayed retries.
    /// </summary>
    public ServerLoaderTask SwitchRoom(Guilds.Models.UserId hybridId)
    {
        DebugLogs.D.Log(Tags.SharedLogic, string.Format("SwitchRoom ({0})", hybridId));
        if (Use<IGameDataLoader>().SwitchRoomInProgress) return null;
        _goToHybrid = hybridId;
        Container.Use<ISocialManager>().SetNewMapOwner(hybridId);
        var serverLoaderTask = Use<IGameDataLoader>().SwitchRoom(hybridId);
        if (serverLoaderTask != null)
        {
            serverLoaderTask.CompleteHandler = (_task, _success) =>
            {
                SwitchRoomCompleteHandler(_task, _success);
                UnintTask(_task);
            };
            serverLoaderTask.OnCancel += OnSwitchRoomError;
        }

        return serverLoaderTask;
    }

    public IContextEventDispatcher ContextEvents
    {
        get { return Use<IContextEventDispatcher>(); }
    }

    /// <summary>
    /// A false result leaves the queue and the subscription in place, so queued actions wait for a
    /// later successful send. On success the handler is removed first. Each queued action then goes
    /// through OnAction with all of its checks, and the queue is cleared.
    /// </summary>
    void SendActionsCompleted(bool result)
    {
        if (!result) return;

        Use<IGameDataLoader>().OnSendActionsCompleted -= SendActionsCompleted;
        foreach (CommandArgs commandArgs in _batchDelayedCommands)
        {
            OnAction(commandArgs.Name, commandArgs.Parameters);
        }
        _batchDelayedCommands.Clear();
    }

    /// <summary>
    /// Returns NotExecuted without running anything while the loader holds a first shared action.
    /// </summary>
    ErrorCode SafeOnAction(string name, Dictionary<string, object> _params, bool isSharedCommand, bool logError = true)
    {
        var firstSharedAction = Use<IGameDataLoader>().FirstSharedAction;
        if (firstSharedAction != null)
        {
            return ErrorCode.NotExecuted;
        }
        return SafeOnActionInternal(name, _params, logError);
    }

    /// <summary>
    /// Core of action execution. Delayed commands run through TryExecute and are not committed
    /// here; SharedCommandAccepted is the method that runs a command with Execute and commits it.
    /// Other commands are committed at once. Any script error rolls the environment back, and only
    /// successful results are uploaded.
    /// </summary>
    ErrorCode SafeOnActionInternal(string name, Dictionary<string, object> _params, bool logError)
    {
        ExecuteResult result = null;
        // Set before the parameters are stamped so any action started during execution is rejected
        // by OnAction. The finally block clears it on every exit path.
        _currentAction = name;
        try
        {
            AddServerTimeNow(_params);
            AddLastCommandId(_params);
            AddCurrentArchipelago(_params);

            bool isDelayedCommand = IsDelayedCommand(name);
            bool isImmediateCommand = IsImmediateCommand(name);

            try
            {
                result = isDelayedCommand
                    ? TryExecuteScript(name, _params)
                    : ExecuteScript(name, _params);
            }
            catch (Exception ex)
            {
                // A thrown script error is logged, rolled back and reported as Exception. The
                // result stays null, so the finally block has nothing to release.
                RollBackError(name, ex, logError);
                return ErrorCode.Exception;
            }
            if (result.Error != null)
            {
                if (logError)
                {
                    LogError(name, _params, result.Error);
                    SendErrorToVertica(isDelayedCommand, result.IsCritical, name, _params, result.Error.Message, result.Error);
                }
                _environment.Rollback();
                // Only non-critical failures of delayed commands are reported here as conflicts;
                // other errors just return their code to the caller.
                if (isDelayedCommand && !result.IsCritical)
                {
                    NotifyConflict(name, _params, result.ErrorCode);
                }
                return result.ErrorCode;
            }

            if (!isDelayedCommand)
            {
                CommitChanges(result, name, _params);
            }
            // Queues the action for upload with both hashes; its SharedCommand flag is the delayed
            // flag.
            UploadAction(name, _params, result, isImmediateCommand, isDelayedCommand);

            return result.ErrorCode;
        }
        finally
        {
            _currentAction = null;
            // Each result obtained, failed or not, is released back to the config factory here.
            if (result != null)
            {
                result.Release(Use<IConfig>().Factory);
            }
        }
    }


    bool IsImmediateCommand(string name)
    {
        return _context.IsImmediateCommand(name);
    }

    /// <summary>
    /// Logs the exception with its stack trace only when logError is set, but always rolls the
    /// environment back.
    /// </summary>
    void RollBackError(string name, Exception ex, bool logError)
    {

        if (logError)
            DebugLogs.D.LogError(Tags.Common, "Catch on execution of command " + name +
                Environment.NewLine + " " + ex.Message + " " + Environment.NewLine + ex.StackTrace);
        _environment.Rollback();
    }

    void ReleaseObject(AJSValue result)
    {
        Use<IConfig>().Factory.ReleaseObject(result);
    }

    /// <summary>
    /// A null or empty short hash throws ArgumentException; the long hash is passed along even when
    /// empty.
    /// </summary>
    void UploadAction(string name, Dictionary<string, object> _params, ExecuteResult result, bool isImmediateCommand, bool isSharedCommand)
    {
        string shortHash = result.Hash;
        string longHash = result.LongHash;

        if (string.IsNullOrEmpty(shortHash))
            throw new ArgumentException(string.Format("Hash is null for command: {0}", name));

        DebugLogs.D.Log(Tags.SharedLogic, "name: " + name + " short_hash: " + shortHash + " long_hash: " + longHash);

        GameAction gameAction = new GameAction
        {
            Name = name,
            Hash = shortHash,
            LongHash = longHash,
            Params = _params,
            ImmediateCommand = isImmediateCommand,
            SharedCommand = isSharedCommand
        };

        Use<IGameDataLoader>().UploadAction(gameAction);
    }

    /// <summary>
    /// Commits the environment first and then dispatches the result's storage changes, so listeners
    /// run after the commit. An executor error code that is not OK keeps the committed changes but
    /// is reported as a conflict.
    /// </summary>
    void CommitChanges(ExecuteResult result, string commandName, Dictionary<string, object> commandParams)
    {
        var changes = result.Changes;
        _environment.Commit();

        Use<IContextEventDispatcher>().DispatchStorageEvents(changes);

        if (!result.ExecutorErrorCode.IsOk())
        {
            NotifyConflict(commandName, commandParams, result.ExecutorErrorCode);
        }
    }

    void SendErrorToVertica(bool isSharedCommand, bool isCritical, string name, Dictionary<string, object> _params, string message, Error error)
    {
        // Builds a log entry that has the message, the script line when positive, and the
        // serialized parameters. Warnings are used for non-critical shared commands and errors
        // otherwise.
        string castToLog = string.Format("Catch on{0} {1}", isSharedCommand ? " shared" : string.Empty, name);
        var errorMessage = new StringBuilder();
        errorMessage.AppendLine(message);
        // A line of 0 or less means no script position is known, so no location line is added.
        if (error.Line > 0)
        {
            errorMessage.AppendLine("  at serverContext.js: " + error.Line);
        }

        errorMessage.AppendLine("  user params:" + Environment.NewLine + Utils.JsonUtils.Serialize(_params));

        if (isSharedCommand && !isCritical)
        {
            DebugLogs.D.LogWarning(Tags.SharedLogic, castToLog + ": " + errorMessage);
        }
        else
        {
            DebugLogs.D.LogError(Tags.SharedLogic, castToLog + errorMessage);
        }
    }

    static void RunGameDataReload()
    {
        Locator.Updater.GameDataReload("time_hack_found", "need_restart_title");
    }

    /// <summary>
    /// Writes the request and the error as JSON at normal log level; SendErrorToVertica writes the
    /// warning or error entry.
    /// </summary>
    void LogError(string name, Dictionary<string, object> args, Error error)
    {
        DebugLogs.D.Log(Tags.SharedLogic, "request: " + name + " " + Utils.JsonUtils.Serialize(args));
        DebugLogs.D.Log(Tags.SharedLogic, "error: " + Utils.JsonUtils.Serialize(error));
    }

    public bool IsDelayedCommand(string name)
    {
        return _context.IsDelayedCommand(name);
    }

    public bool IsSkippableCommand(string name)
    {
        return _context.IsSkippableCommand(name);
    }

    /// <summary>
    /// Converts the parameter dictionary to a script value with the config factory and runs the
    /// command; script errors come back in the result.
    /// </summary>
    ExecuteResult ExecuteScript(string name, Dictionary<string, object> args)
    {
        return _context.Execute(name,
            JsHelper.JSValueUtil(Use<IConfig>().Factory).ConvertToJsValue(args));
    }

    /// <summary>
    /// Same conversion as ExecuteScript but through TryExecute, used for delayed commands.
    /// </summary>
    ExecuteResult TryExecuteScript(string name, Dictionary<string, object> args)
    {
        return _context.TryExecute(name,
            JsHelper.JSValueUtil(Use<IConfig>().Factory).ConvertToJsValue(args));
    }

    /// <summary>
    /// Adds the current archipelago only when the key is absent, so a value supplied by the caller,
    /// or left from an earlier run of the same dictionary, is kept.
    /// </summary>
    void AddCurrentArchipelago(Dictionary<string, object> _params)
    {
        INavigationService navigationService = Use<INavigationService>();
        if (!_params.ContainsKey("archipelago_id"))
        {
            _params.Add("archipelago_id", navigationService.CurrentArchipelago);
        }
    }

    /// <summary>
    /// Numbers the command one past the options' last command id, so 41 gives 42, unless command_id
    /// is already present. A dictionary run a second time keeps its first id.
    /// </summary>
    void AddLastCommandId(Dictionary<string, object> _params)
    {
        if (!_params.ContainsKey("command_id"))
        {
            _params.Add("command_id", Options.LastCommandId + 1);
        }
    }

    /// <summary>
    /// Unlike the other stamps, this always overwrites time, truncating the environment's server
    /// time to a long, so 1234.9 becomes 1234.
    /// </summary>
    void AddServerTimeNow(Dictionary<string, object> _params)
    {
        _params["time"] = (long)_environment.GetServerTimeNow();
    }

    bool CheckIsValidTime()
    {
        return !Container.Use<ITimeProvider>().IsValidTime;
    }

    bool CheckSwitchRoomInProgress()
    {
        return Use<IGameDataLoader>().SwitchRoomInProgress;
    }

    /// <summary>
    /// Runs a named query with the arguments converted to a script list. The script answers with an
    /// enum value: index 0 carries the result as its first parameter, and index 1 carries an error,
    /// which is logged and turned into a null script value. Any other index falls through to the
    /// exception after the finally block has released the raw result.
    /// </summary>
    public AJSValue Query(string name, params object[] args)
    {
        if (args == null)
            throw new ArgumentNullException("args");

        var factory = Use<IConfig>().Factory;
        var queryArgs = JsHelper.JSValueUtil(factory).ConvertToJsValue(args.ToList());

        AJSValue jsResult = null;

        try
        {
            jsResult = _context.Query(name, queryArgs);
            switch (JsHelper.JSValueUtil(factory).GetEnumIndex(jsResult))
            {
                case 0:
                    {
                        return JsHelper.JSValueUtil(factory).GetEnumParams(jsResult)[0];
                    }
                case 1:
                    {
                        AJSValue error = JsHelper.JSValueUtil(factory).GetEnumParams(jsResult)[0];
                        
                        DebugLogs.D.LogError(
                            Tags.SharedLogic,
                            string.Format(
                                "Error while executing query '{0}' with args '{1}': {2}",
                                name,
                                JsHelper.JSON.ToString(queryArgs),
                                JsHelper.JSON.ToString(error)));
                        
                        return factory.CreateValue(null);
                    }
            }
        }
        finally
        {
            if (jsResult != null)
            {
                factory.ReleaseObject(jsResult);
            }
        }

        throw new Exception("Something wrong happened in js");
    }

    /// <summary>
    /// Releases the loader's response data once the handlers that read it have finished, which is
    /// why each CompleteHandler calls this last.
    /// </summary>
    void UnintTask(ATask task)
    {
        ServerLoaderTask serverTask = task as ServerLoaderTask;
        if (serverTask == null)
            throw new Exception("Init task must be ServerLoaderTask");
        Container.Use<IConfig>().Factory.ReleaseObject(serverTask.Loader.Data);
    }

    /// <summary>
    /// Clears the complete handler before the identity check so the task cannot call back again,
    /// and resets the shared error counter. A successful task whose payload reports errors only
    /// clears _initTask. Otherwise it sends the token request, resets the context, handles the
    /// response, raises InitCompleted and lets the loader process unused services.
    /// </summary>
    void InitCompleteHandler(ServerLoaderTask task, bool success)
    {
        UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._064_init_request.ToString(), "100", TimeTracker.Instance.End(EvtLoadingSender.LoadingEvent._064_init_request.ToString()).ToString() });

        task.CompleteHandler = null;

        if (_initTask != task)
        {
            throw new Exception("Wrong init completed.");
        }
        _errorCount = 0;

        DebugLogs.D.Log(Tags.SharedLogic, "On init complete");

        task.OnCancel -= OnError;
        task.OnCancel -= OnInitSwitchRoomError;

        if (success)
        {
            string errorCode = null;
            string errorMessage = null;
            if (task.HasErrors(ref errorCode, ref errorMessage, false))
            {
                _initTask = null;
                return;
            }
            Use<DevelopmentLogger>().Log("Init received");

            SendToken();
            
            _context.Reset();
            HandleResponse(task.Loader.Data);
            // Cleared before InitCompleted is raised, so a subscriber may start a new Init without
            // hitting the pending-task check.
            _initTask = null;

            if (InitCompleted != null)
            {
                InitCompleted();
            }

            DebugLogs.D.Log(Tags.SharedLogic, "Initial actions done");
            if (Locator.MainEntry != null)
            {
                UncaughtExceptionReporter.TryLogCrashReport();
                UncaughtExceptionReporter.ResetReporter(Container.Use<IConfig>().BuildNumber);
            }

            if (Container.Use<IConfig>().CrashOnStart == CrashOnStartType.NativeAfterInit)
            {
                CrashGenerator.CrashByNativeError();
            }

            // UnusedServicesProcessed listeners run before the loader's UnusedServicesHandler sees
            // this task.
            OnUnusedServicesProcessed();
            Use<IGameDataLoader>().UnusedServicesHandler(task);
        }
    }

    /// <summary>
    /// Starts the token request; nothing here waits for or checks its result.
    /// </summary>
    void SendToken()
    {
        JSONLoader jsonLoader = new JSONLoader(Container.Use<IConfig>().Factory);
        var setTokenTask = new SetTokenTask(jsonLoader);
        setTokenTask.CreateSetTokenRequest(Container);
        setTokenTask.Start();
    }

    /// <summary>
    /// Clears SwitchRoomInProgress before inspecting the result, so a failed or error-carrying
    /// switch still lets a new switch start. needHandleResponse is false when called after
    /// InitCompleteHandler, which has already handled the same data.
    /// </summary>
    void SwitchRoomCompleteHandler(ServerLoaderTask task, bool success, bool needHandleResponse = true)
    {
        _errorCount = 0;

        task.CompleteHandler = null;
        task.OnCancel -= OnSwitchRoomError;
        Use<IGameDataLoader>().SwitchRoomInProgress = false;
        if (success)
        {
            string errorCode = string.Empty;
            string errorMessage = string.Empty;
            if (task.HasErrors(ref errorCode, ref errorMessage, false))
            {
                return;
            }
            Container.Use<ISocialManager>().ApplyMapOwner();
            if (needHandleResponse)
            {
                HandleResponse(task.Loader.Data);
            }
            if (OnSwitchRoomCompleted != null)
            {
                OnSwitchRoomCompleted();
            }
            // Runs after the OnSwitchRoomCompleted listeners and only does work on a friend map.
            CreateSuns();
            DebugLogs.D.Log(Tags.SharedLogic, "Switch room complete in shared controller");
        }
    }

    /// <summary>
    /// On a friend map, marks that a friend was visited and asks the shared logic for up to three
    /// new habitats when the friend's help data needs a new selection. It then sets CanHelpFriend
    /// on views of the help habitats in the current archipelago. Habitats elsewhere, or without a
    /// HabitatMapObjectView, are left alone.
    /// </summary>
    void CreateSuns()
    {
        if (Container.Use<ISocialManager>().MapState != MapSocialState.FRIEND_MAP)
            return;


        PlayerPreferences.FriendWasVisited = true;
        DebugLogs.D.Log(Tags.SharedLogic, "Создаем солнца");
        var mapView = Use<IMapView>();
        var playerModel = Use<IDataCenter>().PlayerModel;
        var navigationService = Use<INavigationService>();
        var dataCenter = Use<IDataCenter>();
        if (playerModel.CurrentFriendInfo.Help.IsNeedNewSelection)
        {
            DebugLogs.D.Log(Tags.SharedLogic, "Выбираем новые хаббитаты...");
            var habitats = GetRandomHabitats(dataCenter);
            var habitatIds = habitats.Select(x => x.ItemId).ToList();
            SharedLogicCommands.SetFriendHelp(playerModel.CurrentFriendInfo.UserId, habitatIds);
        }
        var habitatIdsToHelp = playerModel.CurrentFriendInfo.Help.HabitatIds.Where(id => dataCenter.ArchipelagosIndex.HasItem(navigationService.CurrentArchipelago, id)).ToList();
        var habbitatViewsToHelp = habitatIdsToHelp.Select(x => mapView.GetView(x)).OfType<HabitatMapObjectView>();
        habbitatViewsToHelp.ForEach(x => x.CanHelpFriend = true);
    }

    /// <summary>
    /// Takes habitats whose state is at least BUILDING_COMPLETE, shuffles them by ordering on fresh
    /// GUIDs and keeps the first three. Five eligible habitats give three, two give both, and none
    /// gives an empty list.
    /// </summary>
    IList<HabitatMapObjectModel> GetRandomHabitats(IDataCenter dataCenter)
    {

        var habitatModels = dataCenter.ModelsPool.GetObjects<HabitatMapObjectModel>()
                .Where(x => x.StateId >= (int)HabitatMapObjectModel.States.BUILDING_COMPLETE)
                .ToList();

        var selectedRandomHabitats = habitatModels
                .OrderBy(x => Guid.NewGuid())
                .Take(3)
                .ToList();
        DebugLogs.D.Log(Tags.SharedLogic, string.Format("Всего хабитатов {0}: {1}",
            habitatModels.Count, string.Join(", ", habitatModels.Select(x => x.ItemId.ToString(CultureInfo.InvariantCulture)).ToArray())));
        DebugLogs.D.Log(Tags.SharedLogic, string.Format("Выбранны случайно {0}: {1}",
            selectedRandomHabitats.Count, string.Join(", ", selectedRandomHabitats.Select(x => x.ItemId.ToString(CultureInfo.InvariantCulture)).ToArray())));
        return selectedRandomHabitats;
    }

    /// <summary>
    /// Applies a full server state: it records the admin flag when present, syncs both clocks,
    /// stores the session id and then passes the data to the context. A missing session id or user
    /// hybrid id reloads the app before the context sees the data. A result with an error rolls
    /// back, shows a reload dialog, logs and throws; otherwise it commits and dispatches the
    /// changes.
    /// </summary>
    void HandleResponse(AJSValue data)
    {
        UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._065_processing_init.ToString(), "000", "0" });
        TimeTracker.Instance.Start(EvtLoadingSender.LoadingEvent._065_processing_init.ToString());

        AJSValue options = data.GetProperty("options");
        if (options.HasProperty("admin"))
        {
            Container.Use<IConfig>().IsAdmin = options.GetProperty("admin").AsBool;
        }

        var serverTime = options.GetProperty("server_time").AsNumber;
        // Both clocks get the same server time. The time provider goes first: the environment stamps the
        // commands, and IsValidTime refuses an action while the provider is behind the last stamp.
        Container.Use<ITimeProvider>().SyncTime(serverTime);


        _environment.SyncTime(serverTime);

        var serverSession = options.GetProperty("sq_session_id").AsString;
        DebugLogs.D.Log(Tags.SharedLogic, "Our session:" + (serverSession == null ? "null" : "received"));

        if (serverSession == null)
        {
            DebugLogs.D.LogError(Tags.SharedLogic, "Received sessionId is NULL");
        }

        // The preference is written only when it differs; a null from the server overwrites a
        // stored id and then triggers the reload below.
        if (PlayerPreferences.SqSessionId != serverSession)
        {
            PlayerPreferences.SqSessionId = serverSession;
        }

        if (PlayerPreferences.SqSessionId == null || Container.Use<IConfig>().UserHybridId == null)
        {
            DebugLogs.D.LogWarning(Tags.SharedLogic, "RELOADING APP: sessionId='" + (PlayerPreferences.SqSessionId == null ? "null" : "set") + "', userHybridId='" + Container.Use<IConfig>().UserHybridId + "'");
            Locator.Updater.ReloadApp(ReloadResaon.NoSessionInfo);
            return;
        }
        DebugLogs.D.Log(Tags.SharedLogic, "HandleResponse");


        var result = _context.HandleServerResponse(data);
      
        UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._065_processing_init.ToString(), "100", TimeTracker.Instance.End(EvtLoadingSender.LoadingEvent._065_processing_init.ToString()).ToString() });

        if (result.HasProperty("error"))
        {
            UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._066_bad_state_processing.ToString(), "000", "0" });
            TimeTracker.Instance.Start(EvtLoadingSender.LoadingEvent._066_bad_state_processing.ToString());

            _environment.Rollback();
            Locator.Updater.ShowErrorDialog(
                Locale.Instance.GetString("error_corrupted_state", Container.Use<IConfig>().UserHybridId),
                null,
                ServerError.HANDLE_SERVER_RESPONSE_COMMAND_ERROR,
                () => Locator.Updater.ReloadApp(ReloadResaon.Error1005));
            // The format placeholders are out of argument order: {3} is the error code, {1} the
            // line and {2} the column.
            var error = result.GetProperty("error").As<haxe.root.Error>();
            var errorMessage = string.Format("Crash on ServerResponseHandlerCommand : {0}. ErrorCode:{3} at {1}:{2}",
                                error.message,
                                error.line,
                                error.column,
                                error.error_code);
            LogErrorMessage(errorMessage);

            // The dialog is shown before the throw; its reload callback runs later, from the
            // dialog.
            throw new Exception(error.message);
        }
        DebugLogs.D.Log(Tags.SharedLogic, "JS DataStorage Inited");
        _environment.Commit();
        DebugLogs.D.Log(Tags.SharedLogic, "Environment commited");

        UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._067_client_world_creating.ToString(), "000", "0" });
        TimeTracker.Instance.Start(EvtLoadingSender.LoadingEvent._067_client_world_creating.ToString());

        // The result is released only after DispatchChanges, which releases its own changes value
        // first.
        DispatchChanges(result);
        Container.Use<IConfig>().Factory.ReleaseObject(result);
        DebugLogs.D.Log(Tags.SharedLogic, "Object released");

    }

    void LogErrorMessage(string errorMessage) 
    {
        UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._066_bad_state_processing.ToString(), "100", TimeTracker.Instance.End(EvtLoadingSender.LoadingEvent._066_bad_state_processing.ToString()).ToString() });
        DebugLogs.D.LogError(Tags.SharedLogic, "Handle response error : " + errorMessage);
    }

    void DispatchChanges(AJSValue result)
    {
        var changes = result["changes"];
        Use<DevelopmentLogger>().Log("JS init response handled. DS created");
        Use<IContextEventDispatcher>().DispatchStorageEvents(changes);

        Use<DevelopmentLogger>().Log("C# init response handled. Models/views created");


        DebugLogs.D.Log(Tags.SharedLogic, "State applied");
        UserEventLog.LogEvent(UserEventType.loading_evt, null, new object[] { EvtLoadingSender.LoadingEvent._067_client_world_creating.ToString(), "100", TimeTracker.Instance.End(EvtLoadingSender.LoadingEvent._067_client_world_creating.ToString()).ToString() });

        Container.Use<IConfig>().Factory.ReleaseObject(changes);
    }

    /// <summary>
    /// Handles a failed InitSwitchRoom; no retry is scheduled. It counts the error, drops the
    /// pending task, clears the battle-scene window request and the visited user id, and shows the
    /// connection-lost dialog.
    /// </summary>
    void OnInitSwitchRoomError(ATask task)
    {
        OnCommonError(task);
        _errorCount++;
        _initTask = null;
        var gameStateService = Use<IGameStateService>();
        gameStateService.OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;
        Locator.VisitUserHybridId = Guilds.Models.UserId.Empty;
        Locator.Updater.ShowErrorDialog("internetConnectionLostMessage", null, ServerError.BUNDLE_DOWNLOAD_FAILED,
            Locator.Updater.ErrorDialogOkPressedHandler);
    }

    /// <summary>
    /// Retries init with growing delays: the first failure schedules ReInit after _errorTimes[1] =
    /// 1 and the second after _errorTimes[2] = 2. The third failure resets the counter and raises
    /// InitFailed instead. _initTask is cleared first so the retried Init passes its pending-task
    /// check.
    /// </summary>
    void OnError(ATask task)
    {
        OnCommonError(task);

        _errorCount++;
        _initTask = null;

        if (_errorCount < 3)
        {
            Use<CoroutineDispatcher>().InvokeMethod(this, ReInit, _errorTimes[_errorCount]);
        }
        else
        {
            _errorCount = 0;
            if (InitFailed != null)
            {
                InitFailed();
            }
        }
    }

    void ReInit()
    {
        Init();

    }

    void SwitchRoom()
    {
       SwitchRoom(_goToHybrid);
    }

    /// <summary>
    /// Cleanup shared by both init cancel paths. The task must be a ServerLoaderTask; its raw data
    /// is logged as a warning, the switch-room flag is cleared, and the complete handler and init
    /// cancel handlers are detached.
    /// </summary>
    void OnCommonError(ATask task)
    {
        if (task == null)
        {
            throw new ArgumentNullException("task");
        }
        ServerLoaderTask serverTask = task as ServerLoaderTask;
        if (serverTask == null)
        {
            throw new Exception("task must be ServerLoaderTask in OnCommonError");
        }
        DebugLogs.D.LogWarning(Tags.SharedLogic, "OnCommonError: " + serverTask.Loader.RawData);

        Use<IGameDataLoader>().SwitchRoomInProgress = false;

        serverTask.CompleteHandler = null;
        serverTask.OnCancel -= OnError;
        serverTask.OnCancel -= OnInitSwitchRoomError;
    }

    /// <summary>
    /// Retries through the parameterless SwitchRoom, which reuses _goToHybrid, after 1 and then 2
    /// from _errorTimes. At a count of 3 or more nothing is scheduled and no event is raised.
    /// </summary>
    void OnSwitchRoomError(ATask task)
    {
        if (task == null)
        {
            throw new ArgumentNullException("task");
        }
        ServerLoaderTask serverTask = task as ServerLoaderTask;
        if (serverTask == null)
        {
            throw new Exception("task must be ServerLoaderTask in OnSwitchRoomError");
        }

        serverTask.OnCancel -= OnSwitchRoomError;
        Use<IGameDataLoader>().SwitchRoomInProgress = false;

        _errorCount++;
        if (_errorCount < 3)
        {
            Use<CoroutineDispatcher>().InvokeMethod(this, SwitchRoom, _errorTimes[_errorCount]);
        }
    }


    /// <summary>
    /// Only the switch-room completion event is cleared; the other events keep their subscribers.
    /// </summary>
    public void RemoveListeners()
    {
        OnSwitchRoomCompleted = null;
    }

    /// <summary>
    /// Re-runs the friend-map habitat marking for the archipelago that is now current.
    /// </summary>
    public void OnSwitchArchipelago()
    {
        CreateSuns();
    }

    /// <summary>
    /// Feeds data straight to the context's response handler and dispatches the resulting changes,
    /// without the session, clock-sync and commit steps of HandleResponse.
    /// </summary>
    public void UnconditionalDataSetToState(AJSValue data)
    {
        var result = _context.HandleServerResponse(data);

        DispatchChanges(result);
    }

    /// <summary>
    /// Runs an accepted action with Execute, commits and dispatches its changes, and releases the
    /// result. Params are used as stored in the action, so the time and command id stamped on the
    /// first run are kept. Acceptance resets the conflict count.
    /// </summary>
    public void SharedCommandAccepted(GameAction action)
    {
        var result = ExecuteScript(action.Name, action.Params);

        CommitChanges(result, action.Name, action.Params);
        result.Release(Use<IConfig>().Factory);

        _conflictCount = 0;
    }

    public double GetServerTimeNow()
    {
        return _environment.GetServerTimeNow();
    }

    public string GetUseServiceCommandName(string serviceId)
    {
        return _context.GetUseServiceCommandName(serviceId);
    }

    /// <summary>
    /// Parses each failed server command and raises one WrongGuildId conflict when any is not
    /// skippable. The parse is lazy, so Any stops at the first such entry; when every failure is
    /// skippable nothing is reported.
    /// </summary>
    public void ServerCommandFailed(string commandName, Dictionary<string, object> commandParams,
        AJSValue failedServerCommands)
    {
        var parsedFailedServerCommands = failedServerCommands.ToList().Select(p => Use<IModelParser>().Parse<ServiceCommandError>(p));

        if (parsedFailedServerCommands.Any(p => !IsSkippableCommand(p.Name)))
        {
            NotifyConflict(commandName, commandParams, Guilds.Models.Services.ErrorCode.WrongGuildId);
        }
    }

    /// <summary>
    /// Handles a shared command the server rejected. Skippable commands are reported as a conflict
    /// at once. Otherwise, while the count has not passed _maxConflicts, the command runs again
    /// locally through SafeOnAction without error logging. A failing re-run is reported, and a
    /// successful one bumps the count.
    /// </summary>
    public void SharedCommandConfilicted(string commandName, Dictionary<string, object> commandParams,
        ErrorCode errorCode)
    {
        if (IsSkippableCommand(commandName))
        {
            NotifyConflict(commandName, commandParams, errorCode);
            return;
        }
        if (_conflictCount > _maxConflicts)
        {
            NotifyConflict(commandName, commandParams, Guilds.Models.Services.ErrorCode.MaxConflictCount);
            return;
        }

        var errorRecallCode = SafeOnAction(commandName, commandParams, true, false);

        if (!errorRecallCode.IsOk())
        {
            NotifyConflict(commandName, commandParams, errorRecallCode);
        }
        else
        {
            _conflictCount++;
        }
    }

    /// <summary>
    /// Reports only the first failed service whose id the context does not mark skippable, using
    /// that service's own error code.
    /// </summary>
    public void SharedServicesFailed(string commandName, Dictionary<string, object> commandParams, AJSValue failedServices)
    {
        var parsedFailedServices = failedServices.ToList().Select(p => Use<IModelParser>().Parse<ServiceError>(p));

        var notSkippedServices =
            parsedFailedServices.FirstOrDefault(p => !_context.IsSkippableService(p.ServiceId));

        if (notSkippedServices != null)
        {
            NotifyConflict(commandName, commandParams, notSkippedServices.ErrorCode);
        }
    }

    /// <summary>
    /// Returns true for an empty list too, since All holds when there is nothing to check.
    /// </summary>
    public bool OnlySkippableServices(AJSValue failedServices)
    {
        var parsedFailedServices = failedServices.ToList().Select(p => Use<IModelParser>().Parse<ServiceError>(p));

        return parsedFailedServices.All(p => _context.IsSkippableService(p.ServiceId));
    }

    /// <summary>
    /// Every report resets the conflict count and publishes the event. The conflict scenario starts
    /// when SharedCommandConflictScenario is not ready or the error is critical; otherwise only the
    /// event goes out.
    /// </summary>
    void NotifyConflict(string commandName, Dictionary<string, object> commandParams, ErrorCode errorCode)
    {
        _conflictCount = 0;

        Use<IEventDispatcher>().Publish(new SharedCommandConfilctEvent(commandName, commandParams, errorCode));
        if (!Use<IScenarioService>().ScenarioIsReady(typeof(SharedCommandConflictScenario))
            || errorCode.IsCritical())
        {
            var vm = new ConflictVm(Container, Use<IViewModelFactory>(), commandName, commandParams, errorCode);
            Use<IScenarioService>().StartScenario<SharedCommandConflictScenario>(vm);
        }
    }

    /// <summary>
    /// Copies the delegate to a local before the null check, so a subscriber removed between the
    /// check and the call cannot cause a null invocation.
    /// </summary>
    protected virtual void OnUnusedServicesProcessed()
    {
        Action handler = UnusedServicesProcessed;
        if (handler != null) handler();
    }

    /// <summary>
    /// Name and parameters of an action queued by OnActionAfterBatch; the dictionary is the
    /// caller's own and is stamped in place when replayed.
    /// </summary>
    class CommandArgs
    {
        public string Name { get; set; }

        public Dictionary<string, object> Parameters { get; set; }
    }
}
