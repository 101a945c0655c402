/// <summary>
/// Holds a script value and a service container for subclasses, and Uninit releases that script
/// value through the configured factory.
/// </summary>
public class GameScript
{
    protected internal readonly AJSValue _scriptObject;
    protected readonly IServiceContainer _container;

    public GameScript(AJSValue script, IServiceContainer container)
    {
        _scriptObject = script;
        _container = container;
    }

    public void Uninit()
    {
        _container.Use<IConfig>().Factory.ReleaseObject(_scriptObject);
    }
}
