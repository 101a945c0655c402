/// <summary>
/// The name under which NotificationCenter reports a time-ranged object's state change (posted by
/// TickController, the object under "obj"); observers register with typeof(ITimeRangedEventListener).
/// </summary>
public interface ITimeRangedEventListener
{
}
