/// <summary>
/// Marker for the events that IEventDispatcher publishes to its subscribers.
/// </summary>
public interface IEvent
{
}
