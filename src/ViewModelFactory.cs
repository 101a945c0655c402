/*
 * Creates view models by reflection, passing this factory's Container and the factory itself to
 * the constructor. Each view model type therefore needs a constructor that takes those two
 * arguments.
 */
using System;

public class ViewModelFactory : ServiceBase, IServiceBase, IViewModelFactory
{
    public ViewModelFactory()
    {
        
    }

    public T CreateViewModel<T>()
        where T : class, IViewModel
    {
        // The as cast gives null if the created object is not a T, while the cast in the
        // non-generic overload throws instead.
        var viewmodel = Activator.CreateInstance(typeof(T), new object[] { Container, this }) as T;
        
        return viewmodel;
    }

    public IViewModel CreateViewModel(Type type)
    {
        var viewmodel = (IViewModel)Activator.CreateInstance(type, new object[] {Container, this});

        return viewmodel;
    }
}
