/*
 * Creates views from prefabs. It resolves the mediator type and prefab name through the GUI map,
 * instantiates the prefab under a parent, finds or adds the view component, assigns the container
 * and view model, and then calls OnCreate on every view in the hierarchy. CreateView is the public
 * entry for non-GUI kinds; it refuses kinds that must go through the GUI manager and notifies the
 * scenario service after creation. DestroyView disposes a view and then destroys its GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ViewCreation
{
	public class ViewFactory : ServiceBase, IViewService, IViewFactory, IServiceBase
	{
		public ViewFactory()
		{
		}

		private IViewModelFactory ViewModelFactory
		{
			get
			{
				return base.Use<IViewModelFactory>();
			}
		}

		public ViewType GetViewType(Type type)
		{
			if (!ViewFactory._viewTypeMap.ContainsKey(type))
			{
				// A view's kind is read once per type from a fresh instance and cached in a static
				// map shared by all factories.
				ViewFactory._viewTypeMap[type] = (Activator.CreateInstance(type) as ViewBase).ViewType;
			}
			return ViewFactory._viewTypeMap[type];
		}

		public T CreateView<T>(GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null) where T : ViewBase
		{
			return this.CreateView(typeof(T), parent, prefab, viewModel) as T;
		}

		public ViewBase CreateView(Type type, GameObject parent = null, GameObject prefab = null, IViewModel viewModel = null)
		{
			ViewBase viewBase = null;
			// A null type skips the kind check and is left to Create, which can infer the type
			// from a prefab.
			if (type != null)
			{
				ViewType viewType = this.GetViewType(type);
				switch (viewType)
				{
				case ViewType.Screen:
				case ViewType.Dialog:
				case ViewType.ChildComponent:
				case ViewType.Scenario:
					throw new ArgumentException("Should be created with GuiManager:" + viewType);
				case ViewType.Unknown:
					throw new ArgumentException("Type Must Be defined");
				}
			}
			viewBase = this.Create(type, parent, viewModel, prefab, CreationOptions.CreateGameObject | CreationOptions.AddRootViewComponent | CreationOptions.SnapToParent);
			base.Use<IScenarioService>().OnViewCreated(viewBase);
			return viewBase;
		}

		public ViewBase Create(Type type, GameObject parent, IViewModel viewModel, GameObject viewPrefab, CreationOptions creationOptions)
		{
			// With a prefab and no type, the type comes from the prefab's view component, falling
			// back to the scene object view.
			if (viewPrefab != null && type == null)
			{
				ViewBase prefabView = viewPrefab.GetComponent<ViewBase>();
				if (prefabView != null)
				{
					type = prefabView.GetType();
				}
				else
				{
					type = typeof(Assets.Scripts.GameObjects.Buildings.SceneObjectView);
				}
			}
			Type mediatorType = base.Use<IGuiMap>().GetMediatorType(type);
			if (mediatorType == null)
			{
				mediatorType = type;
			}
			string prefabName = string.Empty;
			// Prefabs are loaded by name only when none is given and a GameObject is requested. A
			// type with no prefab name throws before anything is instantiated.
			if (viewPrefab == null && creationOptions.HasFlag(CreationOptions.CreateGameObject))
			{
				prefabName = base.Use<IGuiMap>().GetPrefabName(type);
				if (prefabName == null)
				{
					throw new NullReferenceException(string.Format("Undefined prefab for mediator: {0}!", type));
				}
				PlayerPreferences.SaveRecentGui(prefabName, this.Container);
				viewPrefab = ResourceStorage.Instance.Get<GameObject>(prefabName);
			}
			// OnCreate runs only after PrepareView has set the container and view model, so views
			// can use both there.
			ViewBase viewBase = this.CreateInternal(parent, viewPrefab, viewModel, mediatorType, prefabName, creationOptions);
			if (viewBase == null)
			{
				throw new NullReferenceException(string.Format("Mediator {0} and asset {1} not link in prefab script!", mediatorType, prefabName));
			}
			this.CallOnCreateRecursive(viewBase, prefabName);
			return viewBase;
		}

		private void CallOnCreateRecursive(ViewBase mediator, string prefabName)
		{
			ViewBase[] componentsInChildren = mediator.GetComponentsInChildren<ViewBase>(true);
			foreach (ViewBase viewBase in componentsInChildren)
			{
				// Nested views that carry their own prefab name keep it; only empty names inherit
				// the root's name.
				if (string.IsNullOrEmpty(viewBase.PrefabName))
				{
					viewBase.PrefabName = prefabName;
				}
				viewBase.OnCreate();
			}
		}

		private ViewBase CreateInternal(GameObject parent, GameObject viewPrefab, IViewModel viewModel, Type type, string prefabName, CreationOptions creationOptions)
		{
			ViewBase viewBase = null;
			if (viewPrefab != null)
			{
				GameObject gameObject = null;
				// NGUI views go through AddChild. Other views are instantiated and reparented with
				// worldPositionStays false, so local coordinates are kept, and they are also
				// zeroed when SnapToParent is set.
				if (creationOptions.HasFlag(CreationOptions.GuiCreation) && !UWP.UWPWrapper.HasAttribute<MediatorUguiAttribute>(type))
				{
					gameObject = NGUITools.AddChild(parent, viewPrefab);
				}
				else
				{
					gameObject = UnityEngine.Object.Instantiate<GameObject>(viewPrefab);
					if (parent != null)
					{
						Transform transform = gameObject.transform;
						transform.SetParent(parent.transform, false);
						if (creationOptions.HasFlag(CreationOptions.SnapToParent))
						{
							transform.localPosition = Vector3.zero;
							transform.localRotation = Quaternion.identity;
						}
					}
				}
				viewBase = (gameObject.GetComponent(type) as ViewBase);
				// The component is added only when AddRootViewComponent is set; otherwise a prefab
				// without it yields null, and Create throws.
				if (viewBase == null && creationOptions.HasFlag(CreationOptions.AddRootViewComponent))
				{
					viewBase = (ViewBase)gameObject.AddComponent(type);
				}
			}
			else
			{
				// Without a prefab, a bare GameObject named "template" hosts the component.
				GameObject templateObject = new GameObject("template");
				viewBase = (ViewBase)templateObject.AddComponent(type);
			}
			if (viewBase != null)
			{
				this.PrepareView(type, viewModel, viewBase, prefabName);
			}
			return viewBase;
		}

		private IView PrepareView(Type type, IViewModel viewModel, ViewBase mediator, string prefabName)
		{
			mediator.PrefabName = prefabName;
			ViewBase[] componentsInChildren = mediator.GetComponentsInChildren<ViewBase>(true);
			foreach (ViewBase viewBase in componentsInChildren)
			{
				viewBase.SetContainer(this.Container);
			}
			IView view = mediator as IView;
			if (view == null)
			{
				return null;
			}
			// A missing view model is created from the view's declared type. A supplied one must
			// be an instance of that type, or an ArgumentException is thrown, and its type name is
			// appended to the object name.
			if (viewModel == null)
			{
				view.SetViewModel(this.ViewModelFactory.CreateViewModel(view.ViewModelType), this.ViewModelFactory, true);
			}
			else
			{
				if (!view.ViewModelType.IsInstanceOfType(viewModel))
				{
					throw new ArgumentException(string.Format("ViewModel for {0} wrong. Expected: {1}, Received: {2}", view.GetType(), view.ViewModelType, viewModel.GetType()));
				}
				view.SetViewModel(viewModel, this.ViewModelFactory, true);
				UnityEngine.Object @object = mediator;
				string name = @object.name;
				@object.name = string.Concat(new object[] { name, "<", viewModel.GetType(), ">" });
			}
			return view;
		}

		public virtual void DestroyView(ViewBase viewBase)
		{
			if (viewBase != null)
			{
				viewBase.Dispose();
				UnityEngine.Object.Destroy(viewBase.gameObject);
			}
		}

		private static Dictionary<Type, ViewType> _viewTypeMap = new Dictionary<Type, ViewType>();
	}
}
