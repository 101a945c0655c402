/*
 * Creates a view of type T; the parent, prefab, view model, force flag and source id all have
 * defaults.
 */
using UnityEngine;

public interface IGuiDropDownManager : IViewService, IServiceBase
{
	T TryCreateView<T>(GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null, bool forceCreate = false, int sourceId = 0) where T : ViewBase;
}
