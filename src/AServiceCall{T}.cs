/*
 * Adds a typed Result that parses Data through the container's IModelParser and caches it. While
 * Data is null, Result stays null and parsing is retried on later reads.
 */
using Guilds.Parsing;

public abstract class AServiceCall<T> : AServiceCall where T : class
{
    private T _result;

    public AServiceCall(IServiceContainer container) : base(container)
    {

    }

    public T Result
    {
        get
        {
            if (_result == null && Data != null)
            {
                _result = _container.Use<IModelParser>().Parse<T>(Data);                
            }
            return _result;
        }
    }
}
