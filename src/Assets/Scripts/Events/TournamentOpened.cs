namespace Assets.Scripts.Events
{
    /// <summary>
    /// Турнир открыт
    /// </summary>
    public class TournamentOpened : IEvent
	{

	}
}
