namespace Assets.Scripts.Events
{
    /// <summary>
    /// Событие - начался бой.
    /// </summary>
    public class BattleStarted : IEvent
    {
    }
}
