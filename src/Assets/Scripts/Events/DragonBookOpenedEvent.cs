namespace Assets.Scripts.Events
{
    /// <summary>
    /// Событие - открылась книга драконов.
    /// </summary>
    public class DragonBookOpenedEvent : IEvent { }
}
