/// <summary>
/// Carries the GameAction of a shared command that finished executing.
/// </summary>
public class SharedCommandExecutedEvent : IEvent
{
    public SharedCommandExecutedEvent(GameAction action)
    {
        Action = action;
    }

    public GameAction Action { get; private set; }
}
