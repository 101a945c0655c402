namespace Assets.Scripts.Events
{
    /// <summary>
    /// Событие - открыта Лига
    /// </summary>
    public class LeagueOpened : IEvent
	{
        
	}
}
