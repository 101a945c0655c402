/// <summary>
/// Subscribes and unsubscribes IGuiDrawer instances for drawing.
/// </summary>
public interface IIMGuiDrawingService : IServiceBase
{
	void Subscribe(IGuiDrawer drawer);

	void Unsubscribe(IGuiDrawer drawer);
}
