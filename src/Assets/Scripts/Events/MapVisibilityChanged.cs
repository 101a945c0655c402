/*
 * Event that carries whether the map has become visible or hidden.
 */
namespace Assets.Scripts.Events
{
    public class MapVisibilityChanged : IEvent
    {
        public readonly bool IsVisible;

        public MapVisibilityChanged(bool isVisible)
        {
            IsVisible = isVisible;
        }
    }
}
