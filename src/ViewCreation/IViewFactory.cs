/*
 * A factory that creates ViewBase views by generic or runtime type with optional parent, prefab
 * and view model, plus a full Create taking CreationOptions, view destruction and view-type
 * lookup.
 */
using System;

using UnityEngine;

using ViewCreation;

namespace ViewCreation
{
	public interface IViewFactory : IViewService, IServiceBase 
	{
		T		CreateView<T>(GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null) where T : ViewBase;

		ViewBase CreateView(Type type, GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null);

		/// <summary>
		/// Unlike CreateView, all arguments are required and viewModel comes before prefab.
		/// </summary>
		ViewBase Create(Type type, GameObject parent, IViewModel viewModel, GameObject prefab, CreationOptions creationOptions);

		void	DestroyView(ViewBase viewBase);
		
		ViewType GetViewType(Type type);
	}
}
