using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Process-wide observer registry: observers register under a name (a listener type) and each
/// notification posted under that name reaches every observer registered for it (through
/// INotifiable, or a public Notify(Notification) method).
/// </summary>
public class NotificationCenter
{
	public class Notification
	{
		public Notification(Type name, UWP.Hashtable data)
		{
			Name = name;
			Data = data ?? new UWP.Hashtable();
		}

		public Type Name { get; private set; }

		public UWP.Hashtable Data { get; private set; }
	}

	private static NotificationCenter _defaultCenter;

	private readonly Dictionary<Type, List<object>> _observers = new Dictionary<Type, List<object>>();

	public static NotificationCenter DefaultCenter
	{
		get { return _defaultCenter ?? (_defaultCenter = new NotificationCenter()); }
	}

	public void AddObserver(object observer, Type name)
	{
		List<object> list;
		if (!_observers.TryGetValue(name, out list))
		{
			list = new List<object>();
			_observers[name] = list;
		}
		if (!list.Contains(observer))
		{
			list.Add(observer);
		}
	}

	public void RemoveObserver(object observer, Type name)
	{
		List<object> list;
		if (_observers.TryGetValue(name, out list))
		{
			list.Remove(observer);
		}
	}

	public void PostNotification(Notification notification)
	{
		List<object> list;
		if (!_observers.TryGetValue(notification.Name, out list))
		{
			return;
		}
		// A copy: observers may unsubscribe while they are notified.
		foreach (object observer in list.ToList())
		{
			INotifiable notifiable = observer as INotifiable;
			if (notifiable != null)
			{
				notifiable.Notify(notification);
				continue;
			}
			// Observers with a public Notify(Notification) that don't declare INotifiable.
			System.Reflection.MethodInfo notify = observer.GetType().GetMethod("Notify", new[] { typeof(Notification) });
			if (notify != null)
			{
				notify.Invoke(observer, new object[] { notification });
			}
		}
	}
}
