using UnityEngine;

public interface ISharedContext
{
    /// <summary>
    /// Run shared command with given name
    /// </summary>
    /// <param name="name"> - Shared command Name</param>
    /// <param name="_params"> - Params to shared environment</param>
    Core.Shared.ExecuteResult Execute(string name, AJSValue _params);

    /// <summary>
    /// Parse server data and update shared environment
    /// </summary>
    /// <param name="param"> - Data from server</param>
    AJSValue HandleServerResponse(AJSValue param);

    /// <summary>
    /// Clears the shared environment state.
    /// </summary>
    void Reset();
    AJSValue Query(string name, AJSValue args);
    void SetGroup(string group);
    /// <summary>
    /// These checks sort commands by name into delayed, skippable or immediate.
    /// </summary>
    bool IsDelayedCommand(string name);
    bool IsSkippableCommand(string name);

    /// <summary>
    /// If service can be skipped with no state changing for client.
    /// </summary>
    bool IsSkippableService(string serviceId);

    bool IsImmediateCommand(string name);

    /// <summary>
    /// Maps a service name to the shared command that runs it.
    /// </summary>
    string GetUseServiceCommandName(string serviceName);

    /// <summary>
    /// Same arguments and result type as Execute.
    /// </summary>
    Core.Shared.ExecuteResult TryExecute(string name, AJSValue @params);
}
