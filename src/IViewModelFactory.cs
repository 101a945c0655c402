/*
 * Creates view models by generic type argument or by runtime Type.
 */
using System;



public interface IViewModelFactory : IServiceBase
{
	T CreateViewModel<T>() where T : class, IViewModel;

	IViewModel CreateViewModel (Type t);
}
