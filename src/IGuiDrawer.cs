/// <summary>
/// Service form of the OnGui contract, which is the type IIMGuiDrawingService subscribes.
/// </summary>
public interface IGuiDrawer : IServiceBase
{
	void OnGui();
}
