using System;
using System.Collections.Generic;

/// <summary>
/// An event kept as a field: handlers are added with += (which creates it when the field is still null),
/// and it is raised and cleared through EventsManager.
/// </summary>
public class GameEvent<T> where T : EventArgs
{
    private readonly List<Action<object, T>> handlers = new List<Action<object, T>>();

    public static GameEvent<T> operator +(GameEvent<T> gameEvent, Action<object, T> handler)
    {
        if (gameEvent == null)
        {
            gameEvent = new GameEvent<T>();
        }
        gameEvent.handlers.Add(handler);
        return gameEvent;
    }

    public static GameEvent<T> operator -(GameEvent<T> gameEvent, Action<object, T> handler)
    {
        if (gameEvent != null)
        {
            gameEvent.handlers.Remove(handler);
        }
        return gameEvent;
    }

    public void Invoke(object sender, T args)
    {
        // A copy, so a handler may unsubscribe while the event is raised.
        foreach (var handler in handlers.ToArray())
        {
            handler(sender, args);
        }
    }

    public void Clear()
    {
        handlers.Clear();
    }
}
