/// <summary>
/// Declares one parameterless OnGui method, without the service base that IGuiDrawer adds.
/// </summary>
public interface IGuiDrawable
{
	void OnGui();
}
