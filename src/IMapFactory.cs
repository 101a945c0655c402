/// <summary>
/// Creates a view for an object model and gives the order in which that view is created.
/// </summary>
public interface IMapFactory : IServiceBase
{
	IObjectView CreateView(IObjectModel model);

	int GetViewCreationOrder(IObjectModel model);
}
