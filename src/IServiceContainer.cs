using System;
using System.Collections.Generic;

/// <summary>
/// Интерфейс определяющий функциональность облости
/// действий сервиса ServiceLocator
/// </summary>
public interface IServiceContainer : IServiceBase
{
	bool IsRegistred<T>();

	/// <summary>
	/// Maps an interface to a concrete type. Registering instances is marked obsolete below.
	/// </summary>
	void RegisterType<TInterface, TImplementation>();

	bool TypeIsRegistered<TInterface>();

	/// <summary>
	///  Регистрация экземпляра сервиса в облости действий сервиса,
	///  объект даолжен реализовывать интерфейс T3IService
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="service"></param>
	[Obsolete("Отказываемся от регистрации инстансов, больше нельзя использовать!")]
	void RegisterInstance<T>( T service ) where T : class, IServiceBase;

	/// <summary>
	/// Доступ до сервиса.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	T Use<T>() where T : class, IServiceBase;

	/// <summary>
	/// Доступ до сервисов.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	IEnumerable<T> UseMany<T>() where T : class, IServiceBase;

	/// <summary>
	/// Сбрасывает сервис т.е. чистит его поля до начальных значений
	/// </summary>
	/// <typeparam name="T"></typeparam>
	void Reset<T>() where T : class, IServiceBase, IResettable;

	/// <summary>
	/// Удаляем зарегестрированный сервис
	/// </summary>
	/// <typeparam name="T"></typeparam>
	void UnRegister<T>() where T : class;
	
	/// <summary>
	/// Returns the names of registered services as a single string.
	/// </summary>
	string GetServiceNames();
	
    /// <summary>
    /// Removes every registration at once, unlike UnRegister, which removes a single type.
    /// </summary>
    void UnRegisterAll();
}
