using System;
using System.Collections.Generic;
using Guilds.Models;
using Guilds.Models.Services;

/// <summary>
//	Интерфейс "Общего контроллера"
//  
//  Task-Force: Запускает команды и сервисы на сервере и в контексте
/// </summary>
public interface ISharedController : IUnusedServicesProcessedListener, IResettable, IServiceBase, IModelService
{
    /// <summary>
    /// Raised when SwitchRoom completes.
    /// </summary>
    event Action OnSwitchRoomCompleted;
    /// <summary>
    /// Init reports its outcome through InitCompleted or InitFailed.
    /// </summary>
    event Action InitCompleted;
    event Action InitFailed;
    event Action<string, Dictionary<string, object>> OnEventProcessingComplete;
    event Action OnRecursiveActionCallError;

    /// <summary>
    /// True while a command is running.
    /// </summary>
    bool Executing { get; }
    bool IsInitialized { get; }
    IContextEventDispatcher ContextEvents { get; }

    bool IsOptionsInitialized { get; }

    /// <summary>
    /// Returns a loader task for switching to the room of the given user.
    /// </summary>
    ServerLoaderTask SwitchRoom(UserId hybridId);

    /// <summary>
    /// Выполнят действие(action) в предметной области
    /// </summary>
    bool OnAction(string name, Dictionary<string, object> _params, bool isServerCommand = false);   
    /// <summary>
    /// Время выполнения последней команды на клиенте
    /// </summary>
    double LastCommandTime { get; }
    /// <summary>
    /// Инициализация SharedController
    /// </summary>
    void Init();
    /// <summary>
    /// Sets up the room switch for the given user id.
    /// </summary>
    void InitSwitchRoom(UserId hybridId);
    /// <summary>
    /// Same name and parameters as OnAction.
    /// </summary>
    void OnActionAfterBatch(string name, Dictionary<string, object> _params);
    /// <summary>
    /// Создание контекстного окружения шареных функций
    /// </summary>
    void CreateContextAndEnv();
    /// <summary>
    /// Выполняет команду(синхронно с сервером), возвращает результат
    /// </summary>
    AJSValue Query(string name, params object[] args);
    void RemoveListeners();
    void OnSwitchArchipelago();
    void UnconditionalDataSetToState(AJSValue data);
    /// <summary>
    /// Reports a shared command that conflicted, with its name, parameters and error code.
    /// </summary>
    void SharedCommandConfilicted(string commandName, Dictionary<string, object> commandParams, ErrorCode errorCode);
    /// <summary>
    /// failedServices is server JSON. OnlySkippableServices tells whether every entry in it may be
    /// skipped.
    /// </summary>
    void SharedServicesFailed(string commandName, Dictionary<string, object> commandParams, AJSValue failedServices);

    /// <summary>
    /// Checks if only skippable services presented in data
    /// </summary>
    /// <param name="failedServices">Json with services</param>
    bool OnlySkippableServices(AJSValue failedServices);

    /// <summary>
    /// Takes the GameAction that was accepted.
    /// </summary>
    void SharedCommandAccepted(GameAction action);
    /// <summary>
    /// Server time as a double, the same type used by ISharedEnvironment and ITimeProvider.
    /// </summary>
    double GetServerTimeNow();

    /// <summary>
    /// Получить имя для команды для запуска сервиса на сервере
    /// </summary>
    /// <param name="serviceId"></param>
    string GetUseServiceCommandName(string serviceId);

    /// <summary>
    /// Failed server commands arrive as JSON together with the action name and parameters.
    /// </summary>
    void ServerCommandFailed(string sharedActionName, Dictionary<string, object> sharedActionParams, AJSValue failedServerCommands);
}
