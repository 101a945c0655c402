/// <summary>
/// Carries a player-model change notification: the source model, the kind of value that changed,
/// and its old and new values, both defaulting to zero.
/// </summary>
public class PlayerModelEvent
{
	public IPlayerModel Model { get; private set; }
	public PlayerEventType ValueType { get; private set; }
	public long OldValue { get; private set; }
	public long NewValue { get; private set; }

	public PlayerModelEvent(IPlayerModel source, PlayerEventType type, long oldValue = 0, long newValue = 0)
	{
		Model = source;
		ValueType = type;
		OldValue = oldValue;
		NewValue = newValue;
	}
}
