/// <summary>
/// Binds and unbinds map object views for rectangle drawing, one at a time or all at once.
/// </summary>
public interface IMapRectDrawer : IServiceBase
{
	void Bind(IMapObjectView view);

	void Unbind(IMapObjectView view);

	void UnbindAll();
}
