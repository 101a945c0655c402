namespace Assets.Scripts.Events
{
    /// <summary>
    /// Событие - закрылась Лига
    /// </summary>
    public class LeagueClosed : IEvent
    {

    }
}
