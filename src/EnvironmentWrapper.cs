/*
 * Wraps a shared script environment. It reads and sets the script's clock, creates contexts from
 * it, and drains queued change records from the script, dispatching each record by its method
 * name. Commit and Rollback both just run that drain.
 */
using System.Collections.Generic;

public class EnvironmentWrapper : GameScript, ISharedEnvironment
{
    #region ISharedEnvironment Members

    public EnvironmentWrapper(AJSValue script, IServiceContainer container) : base(script, container)
    {
    }

    public ISharedContext CreateContext(IServiceContainer container, string contextScript, string group)
    {
        var factory = container.Use<IConfig>().Factory;
        // The context script's createContext entry receives two arguments: this environment's
        // script object and the group wrapped as a script value.
        return
            new Context(factory.CreateValue(contextScript, "createContext", new[] { _scriptObject, factory.CreateValue(group) }),
                container);
    }

    public double GetServerTimeNow()
    {
        return _scriptObject.Invoke("getTime").AsNumber;
    }

    public void SyncTime(double serverTimeNow)
    {
        _scriptObject.Invoke("setTime", _container.Use<IConfig>().Factory.CreateValue(serverTimeNow));
    }

    #endregion

    #region Utilities

    private int ChangesCount()
    {
        return (int) _scriptObject.Invoke("changesCount").AsNumber;
    }

    private AJSValue GetChanges()
    {
        var result = _scriptObject.Invoke("getChanges");
        _container.Use<IConfig>().Factory.ProtectObject(result);
        return result;
    }

    public void Commit()
    {
        Update();
    }

    public void Rollback()
    {
        Update();
    }

    #endregion

    #region Events

    public void Update()
    {
        var changesCount = ChangesCount();

        // When there are no pending changes, getChanges is never called.
        if (changesCount == 0)
            return;

        var changes = GetChanges();
        // The loop runs up to the count read earlier, and each record carries a method name and a
        // parameters value. The change list stays protected until it is released after the loop.
        for (var i = 0; i < changesCount; ++i)
        {
            var change = changes[i];

            var method = change["method"].AsString;
            var param = change["parameters"];

            ProcessEvent(method, param);
        }
        _container.Use<IConfig>().Factory.ReleaseObject(changes);
    }

    static Dictionary<string, int> cta;

    
    void ProcessEvent(string name, AJSValue param)
    {
        // Only "log" records are handled, and any other method name is ignored.
        switch (name)
        {
            case "log":
                Log(param);
                break;
        }
    }

    private void Log(AJSValue param)
    {
        if (param.HasProperty("message"))
        {
            var message = param["message"].AsString;
            
            DebugLogs.D.Log("Common", message);
        }
    }

    #endregion
}
