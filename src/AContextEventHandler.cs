/*
 * Abstract base for context event handlers: subclasses implement HandleContextEvent and fetch
 * model services from the container given at construction.
 */
using UnityEngine;



public abstract class AContextEventHandler
{
    protected IServiceContainer Container { get; set; }

    protected AContextEventHandler(IServiceContainer container)
    {
        Container = container;
    }

    public T Use<T>() where T : class, IModelService, IServiceBase
    {
        // Passes straight to the container, so the result is whatever its Use returns.
        return Container.Use<T>();
    }
    
    public abstract void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue);
}
