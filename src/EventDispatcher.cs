/*
 * Routes events to handlers keyed by the compile-time type argument of Publish and Subscribe, not
 * by the event's runtime type. Subscribe wraps each typed handler in an EventHolder that casts
 * back to T and records the subscribing view model. Unsubscribe removes every holder of that view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class EventDispatcher : ServiceBase, IEventDispatcher
{
    #region Create no more more 

    private readonly Dictionary<Type, List<EventHolder>> _subscribers = new Dictionary<Type, List<EventHolder>>();

    public EventDispatcher() { }

    #endregion

    #region IEventDispatcher implementation

    public void Publish<T>(T ev) where T : IEvent
    {
        var eventType = typeof(T);

        if (!_subscribers.ContainsKey(eventType)) {
            return;
        }

        // Handlers run in subscription order. An event published as IEvent reaches only handlers
        // that subscribed with IEvent itself.
        _subscribers[eventType].ForEach(x => { x.Action.Invoke(ev); });
    }

    public void Subscribe<T>(IViewModel target, Action<T> onAction) where T : IEvent
    {
        var eventType = typeof(T);

        if (!_subscribers.ContainsKey(eventType)) {
            var newListOfEvents = new List<EventHolder>();
            _subscribers.Add(eventType, newListOfEvents);
        }
        _subscribers[eventType].Add(new EventHolder(target, (x => onAction((T) x))));
    }

    public void Unsubscribe(IViewModel target)
    {
        // Assigns new filtered lists instead of changing them in place; emptied keys stay in the
        // dictionary.
        _subscribers.Keys.ToList().ForEach(x => { _subscribers[x] = _subscribers[x].Where(y => !Equals(y.Target, target)).ToList(); });
    }

    #endregion
}

public class EventHolder
{
    public EventHolder(IViewModel target, Action<object> action)
    {
        Target = target;
        Action = action;
    }

    public IViewModel Target { get; private set; }

    public Action<object> Action { get; private set; }
}
