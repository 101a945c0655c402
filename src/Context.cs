/*
 * Bridges C# callers to the script object held by the GameScript base by calling one named script
 * function per operation, turning string arguments into script values with the factory from the
 * container's IConfig. The boolean and string lookups return the script's answer as is. Execute
 * and TryExecute protect the returned value, reject anything that is not an object and parse it
 * into an ExecuteResult with IModelParser. Only Execute also times its call, in a static property
 * shared by all instances.
 */
using System;
using Core.Shared;
using Guilds.Parsing;

public class Context : GameScript, ISharedContext
{
  /// <summary>
  /// Set by each Execute call as the difference between two ITimeProvider readings taken around the
  /// script call; TryExecute leaves it unchanged.
  /// </summary>
  public static double LastCommandDuration { get; private set; }

  public Context(AJSValue script, IServiceContainer container)
    : base(script, container)
  {
  }

  public Definitions CreateDefinitions(IServiceContainer container)
  {
    AJSValue ajsValue = this._scriptObject.Invoke("getDefinitions");
    return new Definitions(ajsValue, container);
  }

  public bool IsDelayedCommand(string name)
  {
    AJSValue ajsValue = this._scriptObject.Invoke("isDelayedCommand", this._container.Use<IConfig>().Factory.CreateValue(name));
    return ajsValue.AsBool;
  }

  public bool IsSkippableCommand(string name)
  {
    AJSValue ajsValue = this._scriptObject.Invoke("isSkippableCommand", this._container.Use<IConfig>().Factory.CreateValue(name));
    return ajsValue.AsBool;
  }

  public bool IsSkippableService(string serviceId)
  {
    AJSValue ajsValue = this._scriptObject.Invoke("isSkippableService", this._container.Use<IConfig>().Factory.CreateValue(serviceId));
    return ajsValue.AsBool;
  }

  public bool IsImmediateCommand(string name)
  {
    AJSValue ajsValue = this._scriptObject.Invoke("isImmediateCommand", this._container.Use<IConfig>().Factory.CreateValue(name));
    return ajsValue.AsBool;
  }

  public string GetUseServiceCommandName(string serviceId)
  {
    AJSValue ajsValue = this._scriptObject.Invoke("getUseServiceCommandName", this._container.Use<IConfig>().Factory.CreateValue(serviceId));
    return ajsValue.AsString;
  }

  public ExecuteResult Execute(string name, AJSValue _params)
  {
    double time = this._container.Use<ITimeProvider>().GetTime();
    // The third argument is always a script value built from null.
    AJSValue thisObj = this._scriptObject.Invoke("execute", this._container.Use<IConfig>().Factory.CreateValue(name), _params, this._container.Use<IConfig>().Factory.CreateValue(null));
    Context.LastCommandDuration = this._container.Use<ITimeProvider>().GetTime() - time;
    // Protection happens before the checks below, so it is applied even to a result that is then
    // rejected.
    this._container.Use<IConfig>().Factory.ProtectObject(thisObj);
    // A null reference, a script null and a non-object value such as a number all end in the same
    // generic exception.
    if (thisObj == null || thisObj.IsNull || !thisObj.IsObject)
      throw new Exception("Something wrong happened in js");
    return this._container.Use<IModelParser>().Parse<ExecuteResult>(thisObj);
  }

  public ExecuteResult TryExecute(string name, AJSValue @params)
  {
    AJSValue thisObj = this._scriptObject.Invoke("tryExecute", this._container.Use<IConfig>().Factory.CreateValue(name), @params, this._container.Use<IConfig>().Factory.CreateValue(null));
    this._container.Use<IConfig>().Factory.ProtectObject(thisObj);
    if (thisObj == null || thisObj.IsNull || !thisObj.IsObject)
      throw new Exception("Something wrong happened in js");
    return this._container.Use<IModelParser>().Parse<ExecuteResult>(thisObj);
  }

  public AJSValue Query(string name, AJSValue args)
  {
    // Unlike Execute, the result is returned unchecked and unparsed, so callers must handle null
    // or non-object values.
    AJSValue thisObj = this._scriptObject.Invoke("query", this._container.Use<IConfig>().Factory.CreateValue(name), args);
    this._container.Use<IConfig>().Factory.ProtectObject(thisObj);
    return thisObj;
  }

  public AJSValue HandleServerResponse(AJSValue param)
  {
    AJSValue thisObj = this._scriptObject.Invoke("handle_server_response", param);
    this._container.Use<IConfig>().Factory.ProtectObject(thisObj);
    return thisObj;
  }

  public void Reset()
  {
    // Only the script-side resetStorage function runs; no C# state changes here.
    this._scriptObject.Invoke("resetStorage");
  }

  public void SetGroup(string group)
  {
    this._scriptObject.Invoke("setGroup", this._container.Use<IConfig>().Factory.CreateValue(group));
  }
}
