/*
 * Represents one queued call to a game-server route. The constructor builds a signed JSON request:
 * its parameters carry the location owner and session id, and its body holds the serialized action
 * batch plus any extra parameters. Start hands that request to a JSONLoader. The loader's success
 * path completes and finalizes the task, and its failure path cancels it. After completion,
 * HasErrors inspects the parsed reply for an error_code, maps known codes to message keys and logs
 * the failure at warning or error level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Shared;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;
using DebugLogs;

public class ServerLoaderTask : AFinalizableTask
{
    /// <summary>
    /// Possible values of error_code in a server reply; only some of them get their own case in
    /// HasErrors.
    /// </summary>
    public const string AUTH_FAILED = "auth_failed";
    public const string UNKNOWN_USER = "unknown_user";
    public const string SESSION_ERROR = "session_error";
    public const string COMMAND_FAILED = "command_failed";
    public const string DEPRECATED_CLIENT_VERSION = "invalid_client_version";
    public const string INVALID_SHARED_LOGIC_VERSION = "invalid_script_version";

    public const string prepare_services_error = "prepare_services_error";
    public const string prepare_skippable_services_error = "prepare_skippable_services_error";

    private Network.WebRequestBridge.AWebRequest _request;
    private JSONLoader _loader;
    bool _shortHashUsed = false;
    private IServiceContainer _container;

    public Action<ServerLoaderTask, bool> CompleteHandler { get; set; }
    /// <summary>
    /// True only for short-hash requests sent to the configured batch route. The value is passed to
    /// TaskQueue.AddTask when the task is queued.
    /// </summary>
    public bool UseManualQueueRemoval { get { return _shortHashUsed && _actionName == _container.Use<IConfig>().BatchRoute; } }
    private List<GameAction> _batchUsed;
    public string ActionName { get { return _actionName; } }
    UserId _locationOwnerId;
    public UserId LocationOwnerId {get { return _locationOwnerId; } }
    public List<GameAction> Batch { get { return _batchUsed; } }
    private Dictionary<string, object> _additionalParams;
    public Dictionary<string, object> AdditionalParams { get { return _additionalParams; } }
    string _actionName;
    public bool ShortHashUsed { get { return _shortHashUsed; } }

    /// <summary>
    /// Конструктор серверного запроса.
    /// Регситрирует запрос на сервер., прикрепляет список полей, адрес и имя команды
    /// </summary>
    public ServerLoaderTask(IServiceContainer container, string sessionId, string actionName, UserId locationOwnerId, List<GameAction> batch, 
                                Dictionary<string, object> additionalParams, bool useShortHash = true)
    {
        var config = container.Use<IConfig>();
        _loader = new JSONLoader(config.Factory);
        _container = container;
        
        _actionName = actionName;
        _locationOwnerId = locationOwnerId;

        // location_room_id is always sent as "0", while the session id comes from the caller.
        var getVariables = new Dictionary<string, string>
            {
                { "location_owner_id", locationOwnerId.HybridId },
                { "location_room_id", "0" }
            };
        getVariables["sq_session_id"] = sessionId;
        var routeUrl = config.GetRouteURL(actionName);
        HTTPRequest request = new JsonGameRequest(routeUrl, getVariables, _container);

        _shortHashUsed = useShortHash;
        _batchUsed = batch;
        _additionalParams = additionalParams;
        // CreateParams reads _batchUsed and _additionalParams, so both must be assigned before
        // this call.
        var parameters = CreateParams(_shortHashUsed);
        if (parameters != null)
        {
            var postData = new HTTPJson("gamedata", parameters);
            request.AddField(postData);
        }
        // The request is converted once here, and Start later loads this same object.
        _request = request.ToWebRequest();
    }

    public void ResendLongHashTask()
    {
    }

    private Dictionary<string, object> CreateParams(bool useShortHash)
    {
        // The batch is serialized in the short or long hash form chosen by the caller.
        List<Dictionary<string, object>> jsonValues = GameAction.CreateBatchObject(_batchUsed, useShortHash);

        var postVariables = new Dictionary<string, object>
            {
                { "batch", jsonValues }
            };

        // Extra keys are placed beside "batch". An extra parameter named "batch" makes
        // Dictionary.Add throw.
        if (_additionalParams != null && _additionalParams.Count > 0)
        {
            foreach (var key in _additionalParams.Keys)
            {
                postVariables.Add(key, _additionalParams[key]);
            }
        }

        return postVariables;
    }

    public override int Priority { get { return 0; } }

    public override void Start()
    {
        base.Start();
        // Handlers are subscribed before Load because Load may start the request immediately.
        _loader.OnComplete += Finish;
        _loader.OnError += OnError;
        _loader.Load(_request, _actionName);
    }

    public override void Stop()
    {
        // Close itself fires neither loader event, so the handlers are detached here.
        _loader.Close();
        UnInit();
    }

    public JSONLoader Loader
    {
        get { return _loader; }
    }

    private void UnInit()
    {
        // Called on every exit path, so a later use of the same loader does not call back into
        // this finished task.
        try
        {
            _loader.OnComplete -= Finish;
            _loader.OnError -= OnError;
        }
        catch(Exception)
        {
        }
    }

    void Finish(RequestLoader loader)
    {
        UnInit();
        // Success completes and then finalizes the task. The reply is not checked here; HasErrors
        // inspects it.
        CallOnComplete();
    }

    void OnError(RequestLoader loader)
    {
        UnInit();
        // Network or parse failures cancel the task instead of completing it.
        CallCancel();
    }

    /// <summary>
    /// Проверяет ответ страницы на наличие ошибок
    /// </summary>
    /// <param name="errorMsg">Текст ошибки из JSON-строки ответа серверного запроса</param>
    /// <param name="sendVerticaError">Определяет, нужно ли отсылать полученную ошибку на vertica-сервер</param>
    /// <returns>True, если в ответе присутствует ошибка</returns>
    public bool HasErrors(ref string errorMsg, ref string errorCode, bool sendVerticaError = true)
    {
        // Data is set only after a successful parse, so calling this before completion throws.
        if (_loader.Data == null)
        {
            throw new Exception("Check for errors only if task completed");
        }

        var isThereError = _loader.Data.HasProperty("error_code");

        if (isThereError)
        {
            // Default message key for codes without a case below; the raw code is still used in
            // the log text.
            errorMsg = "Error while sending";
            errorCode = _loader.Data["error_code"].AsString;

            switch (errorCode)
            {
                // Session, script-version and client-version errors turn off error-level
                // reporting, so they are logged as warnings only.
                case SESSION_ERROR:
                    errorMsg = "another_device";
                    sendVerticaError = false;
                    break;

                case COMMAND_FAILED:
                    errorMsg = "server_error_text";
                    break;

                case INVALID_SHARED_LOGIC_VERSION:
                    errorMsg = "update_script_text";
                    sendVerticaError = false;
                    break;

                case DEPRECATED_CLIENT_VERSION:
                    errorMsg = "update_client_text";
                    sendVerticaError = false;
                    break;

                // If every failed service is skippable and at least one parses, the first
                // ServiceError supplies the message. The method then returns false without
                // logging. Otherwise it continues to the normal error path.
                case prepare_skippable_services_error:

                    if (OnlySkippableServices())
                    {
                        var failed_services = _loader.Data["failed_services"];

                        // Select is lazy, so FirstOrDefault parses only the first entry of
                        // failed_services.
                        var errors = failed_services.ToList().Select(p => _container.Use<IModelParser>().Parse<ServiceError>(p));
                        var error = errors.FirstOrDefault();
                        if (error != null)
                        {
                            errorMsg = error.ErrorCode.Text();
                            errorCode = prepare_skippable_services_error;
                            return false;
                        }
                    }

                    break;
            }
            var errorText = errorCode;
            

            // An optional server message is appended on a new line; for example, "command_failed"
            // plus "bad state" gives "command_failed\nbad state".
            if (_loader.Data.HasProperty("message"))
            {
                errorText = errorText + "\n" + _loader.Data.GetProperty("message").AsString;
            }

            var message = "Server error on \"" + _actionName + "\" command processing: " + errorText;

            // A warning is used when error-level reporting is off, or for a command failure on a
            // short-hash request. Every other error is logged at error level.
            if (!sendVerticaError || (errorCode == COMMAND_FAILED && _shortHashUsed))
            {
                D.LogWarning(DbEntries.Common, message);
            }
            else
            {
                // only log to vertica in specific cases 
                D.LogError(DbEntries.Common, message);
            }
        }

        return isThereError;
    }

    private bool OnlySkippableServices()
    {
        // The shared controller decides whether every entry in failed_services can be skipped.
        var failed_services = _loader.Data.GetProperty("failed_services");
        var result = _container.Use<ISharedController>().OnlySkippableServices(failed_services);
        return result;
    }

    private void CallOnComplete()
    {
        CallComplete();
        CallFinalize();
    }
}
