using System;
using System.Collections.Generic;
using System.Linq;
using Tools;
using UnityEngine;
using UWP;

/// <summary>
/// Контейнер сервисов, отвечает за создание и доступ к соответствующим сервисам.
/// </summary>
public class Container : IServiceBase, IServiceContainer
{
	private readonly Dictionary<Type, Type> _registredTypes = new Dictionary<Type, Type>();
	private readonly TypeIndexDictionaty<IServiceBase> _registredInstances = new TypeIndexDictionaty<IServiceBase>();

	/// <summary>
	/// Проверяет, что сервис был зарегистрирован
	/// </summary>
	public bool IsRegistred<T>()
	{
		// True only when an instance exists, whether registered directly or already created from a
		// type; a type that is registered but not yet created returns false.
		return _registredInstances.ContainsAny(typeof (T));
	}

	/// <summary>
	/// Регистрация сервиса интерфейса <typeparamref name="TInterface"/> 
	/// Создається тип из <typeparamref name="TImplementation"/> если необходимо
	/// </summary>
	/// <typeparam name="TInterface">Интерфейс сервиса</typeparam>
	/// <typeparam name="TImplementation">Конкретная реализация сервиса</typeparam>
	public void RegisterType<TInterface, TImplementation>()
	{
		Type interfaceType = typeof (TInterface);

		_registredTypes[interfaceType] = typeof (TImplementation);
		// Types marked to instantiate at register are created here; otherwise creation waits for
		// the first Use or UseMany.
		if (_registredTypes[interfaceType].IsDefined<InstantiateAtRegisterAttribute>())
			ResolveInternal(interfaceType);
	}

	/// <summary>
	/// Проверяет зарегистрирован ли интерфейс <typeparamref name="TInterface"/>
	/// </summary>
	public bool TypeIsRegistered<TInterface>()
	{
		return _registredTypes.ContainsKey(typeof (TInterface));
	}

	/// <summary>
	/// Регистрация любого объекта, необходимо реализовывать IServiceBase
	/// добавляет объект для указанного типа, заменяет имеющийся
	/// </summary>
	public void RegisterInstance<T>(T instance) where T : class, IServiceBase
	{
		Type type = typeof (T);
		if (instance == null)
		{
			DebugLogs.D.LogError("Common", string.Format("Try Set Service {0} as null", type.Name));
			return;
		}

		if (_registredInstances.ContainsAny(type) == false)
		{
			_registredInstances.Add(instance);

			var serviceBase = instance as IServiceBase;
			try
			{
				serviceBase.SetContainer(this);
			}
			catch (Exception e)
			{
				DebugLogs.D.LogError("Common",
					string.Format("Exception due container set for service {0}! E: {1} ", type.Name, e));
				// The failed instance is removed before rethrowing, so a later Use does not return
				// a service whose container was never set.
				UnRegister<T>();

				throw;
			}
		}
		else
		{
			DebugLogs.D.LogWarning("Common", string.Format("Service '{0}' already registred! ", type.Name));

			// The replaced instance is disposed before removal; the new one is added and attached
			// without a catch, unlike the first registration.
			var disposable = _registredInstances[type].Single() as IDisposable;
			if (disposable != null)
				disposable.Dispose();

			// Single throws if more than one instance is stored under this type.
			_registredInstances.Remove(_registredInstances[type].Single());
			_registredInstances.Add(instance);

			instance.SetContainer(this);
		}
	}

	/// <summary>
	/// Использование сервиса для указанного интерфейса.
	/// Если сервис не был создан и типа зарегистрирован - будет создан.
	/// В противном случае вернет null.
	/// </summary>
	public T Use<T>() where T : class, IServiceBase
	{
		Type interfaceType = typeof (T);
		// SingleOrDefault gives null when nothing is found, but throws when several instances
		// match the type.
		return ResolveInternal(interfaceType).SingleOrDefault() as T;
	}

	/// <summary>
	/// Использование сервисов для указанного интерфейса.
	/// Если сервисы не были созданы - возвращается пустое значение
	/// </summary>
	public IEnumerable<T> UseMany<T>() where T : class, IServiceBase
	{
		Type interfaceType = typeof (T);
		// An unregistered type returns an empty sequence, and a registered type is created on
		// first call.
		return ResolveInternal(interfaceType).Cast<T>();
	}

	/// <summary>
	/// Сбрасывает конкретный сервис.
	/// Если у областей есть состояния - их следует сброить.
	/// </summary>
	public void Reset<T>() where T : class, IServiceBase, IResettable
	{
		if (IsRegistred<T>() == false)
			return;

		Use<T>().Reset();
	}

	/// <summary>
	/// Удаление сервиса, если множество реализаций сервиса отвечающих одному контракту - будут удалены все.
	/// </summary>
	public void UnRegister<T>() where T : class
	{
		Type interfaceType = typeof (T);
		if (IsRegistred<T>() == false)
		{
			DebugLogs.D.LogWarning("Common", string.Format("Try unregister don't existing service {0}", interfaceType.Name));
			return;
		}

		InternalUnregister(_registredInstances[interfaceType].Single());
	}

	/// <summary>
	/// Получает имена сервисов.
	/// </summary>
	public string GetServiceNames()
	{
		return string.Join(", ", _registredInstances.Keys.Select(x => x.Name).ToArray());
	}

	/// <summary>
	/// Удаляет сервисы, зарегистрированные как экземпляры, и сбрасывает сервисы, созданные по зарегистрированным типам
	/// </summary>
	public void UnRegisterAll()
	{
		// Services created from registered types are kept and reset, while every other instance is
		// disposed and removed.
		var initializedOnce = _registredTypes
			.Where(a => _registredInstances.ContainsAny(a.Key))
			.Select(a => _registredInstances[a.Key].Single())
			.ToList();
		var other = _registredInstances.Values.Except(initializedOnce).ToList();
		foreach (var service in other)
		{
			InternalUnregister(service);
		}

		initializedOnce.OfType<IResettable>().ForEach(a => a.Reset());
	}

	private void CreateAndRegisterInternal(Type interfaceType, Type instanceType)
	{
		IServiceBase service = (IServiceBase)CreateInstance(instanceType);
		// The instance is stored before SetContainer runs, so a service that resolves itself
		// during setup gets this instance instead of a second copy.
		_registredInstances.Add(service);
		//	добавляем объект в кэш зарегистрированных типов
		if (service != null)
		{
			try
			{
				service.SetContainer(this);
			}
			catch (Exception e)
			{
				DebugLogs.D.LogError("Common",
					string.Format("Exception due container set for service {0}! E: {1} ", instanceType.Name, e));
				// On failure the new instance is disposed and removed, and the exception is passed
				// on to the caller of Use.
				InternalUnregister(service);
				throw;
			}
		}
	}

	private static object CreateInstance(Type instanceType)
	{
		object result = null;
		CreateMonoObjectAttribute attr = instanceType.GetCustomAttributes(typeof (CreateMonoObjectAttribute), true).FirstOrDefault()
			as CreateMonoObjectAttribute;

		if (attr != null)
		{
			// Only ServiceBaseMonoBehaviour types can be hosted as components; any other type is
			// rejected here.
			if (typeof (ServiceBaseMonoBehaviour).IsAssignableFrom(instanceType) == false)
			{
				throw new ArgumentException(string.Format("Can't create MonoObject from type '{0}' that isn't derived from '{1}'!",
					instanceType.Name, typeof (ServiceBaseMonoBehaviour).Name));
			}

			string objectName = attr.ObjectName;
			if (string.IsNullOrEmpty(attr.ObjectName))
			{
				objectName = instanceType.Name;
			}

			// An existing scene object with this name is reused, and a component already on it is
			// taken as the service instead of adding a second one.
			GameObject hostObject = GameObject.Find(objectName);
			if (hostObject == null)
			{
				hostObject = new GameObject();
				hostObject.name = objectName;
			}

			Component component = hostObject.GetComponent(instanceType);
			if (component == null)
			{
				component = hostObject.AddComponent(instanceType);
			}

			if (attr.DontDestroyOnLoad)
			{
				UnityEngine.Object.DontDestroyOnLoad(hostObject);
			}

			result = component;
		}
		else
		{
			// Types without the attribute need a public parameterless constructor.
			result = Activator.CreateInstance(instanceType);
		}

		return result;
	}

	private IEnumerable<IServiceBase> ResolveInternal(Type interfaceType)
	{
		// Existing instances take priority over the registered type mapping.
		if (_registredInstances.ContainsAny(interfaceType))
		{
			return _registredInstances[interfaceType];
		}

		if (_registredTypes.ContainsKey(interfaceType))
		{

			Type instanceType = _registredTypes[interfaceType];	//	если интересуемый тип зарегистрирован - нужно его использовать для создания соответствующего типа

			CreateAndRegisterInternal(interfaceType, instanceType);

			return _registredInstances[interfaceType];
		}

		// An unknown type is logged and returns an empty sequence; nothing is thrown here.
		DebugLogs.D.LogWarning("Common", "NOT Found service of type " + interfaceType.Name);
		return Enumerable.Empty<IServiceBase>();
	}

	private void InternalUnregister(IServiceBase service)
	{
		if (service is IDisposable)
		{
			(service as IDisposable).Dispose();
		}

		_registredInstances.Remove(service);
	}

	public void SetContainer(IServiceContainer container)
	{
	}

	public void OnContainerSet()
	{
	}

	public bool IsDisposed { get; private set; }
}
