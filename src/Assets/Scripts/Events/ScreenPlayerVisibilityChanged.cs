namespace Assets.Scripts.Events
{
    /// <summary>
    /// Raised when IGameStateService.ShowScreenPlayer is set; listeners read the new value there.
    /// </summary>
    public class ScreenPlayerVisibilityChanged : IEvent
    {

    }
}
