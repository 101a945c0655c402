/*
 * Makes the protected Use<T> service lookup public by hiding it with a method that calls the base
 * version.
 */
using System.Linq.Expressions;
using DebugLogs;

public class ViewModelBaseTemp : ViewModelBase
{
    public ViewModelBaseTemp(IServiceContainer container, IViewModelFactory pool) : base(container, pool)
    {
        
    }

    new public T Use<T>()
        where T : class, IServiceBase
    {
        return base.Use<T>();
    }
}
