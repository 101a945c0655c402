using System;

/// <summary>
/// Raises and clears GameEvent fields; a field nobody subscribed to is null and is skipped.
/// </summary>
public static class EventsManager
{
    public static void Dispatch<T>(GameEvent<T> gameEvent, object sender, T args) where T : EventArgs
    {
        if (gameEvent != null)
        {
            gameEvent.Invoke(sender, args);
        }
    }

    public static void Clear<T>(GameEvent<T> gameEvent) where T : EventArgs
    {
        if (gameEvent != null)
        {
            gameEvent.Clear();
        }
    }
}
