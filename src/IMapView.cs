/// <summary>
/// Holds object views by int id, with add, remove, lookup by id or type id, typed retrieval and an
/// input filter over ids.
/// </summary>
public interface IMapView : IViewService, IServiceBase
{
	InputFilter<int> Filter { get; }

	int[] Items { get; }

	void AddObjectView(IObjectView view);

	void RemoveObjectView(IObjectView view);

	void DestroyViews();

	IObjectView GetView(int viewId);

	IObjectView FindByTypeId(string name);

	T[] GetViews<T>() where T : IObjectView;

	bool HasView(int itemId);
}
