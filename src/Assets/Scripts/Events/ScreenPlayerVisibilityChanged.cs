namespace Assets.Scripts.Events
{
    /// <summary>
    /// Raised when the player's top bar is shown or hidden (IGameStateService.ShowScreenPlayer).
    /// </summary>
    public class ScreenPlayerVisibilityChanged : IEvent
    {
    }
}
