/*
 * Builds UI views under a parent GameObject. The requested type is mapped to a mediator type and a
 * prefab name, then the prefab is instantiated (or a bare component is added), the container and
 * view model are attached, and each ViewBase in the new hierarchy gets its prefab name and an
 * OnCreate call. The generic Create forwards to the Type overload and casts the result.
 */
using UnityEngine;
using System;
using System.Linq;

public class GuiFactory: ServiceBase, IViewService, IGuiFactory {
    
    private IViewModelFactory _viewModelFactory {
        get {
            return Use<IViewModelFactory>();
        }
    }
    
    public T Create<T>(GameObject parent, IViewModel viewModel = null, GameObject viewPrefab = null, bool createGO = true) where T : ViewBase {
        return Create(typeof(T), parent, viewModel, viewPrefab, createGO) as T;
    }

    public ViewBase Create(Type type, GameObject parent, IViewModel viewModel, GameObject viewPrefab = null, bool createGO = true) {
        
        // If the map has no mediator for the type, the type itself is instantiated.
        var viewType = Use<IGuiMap>().GetMediatorType(type);
        if (viewType == null) {
            viewType = type;
        }
        string prefabName = string.Empty;
        // The prefab is looked up only when none is passed and createGO is true; otherwise
        // prefabName stays empty for the error message and the children.
        if (viewPrefab == null && createGO) {
            prefabName = Use<IGuiMap>().GetPrefabName(type);
            if ( prefabName == null ) {
                throw new NullReferenceException(String.Format("Undefined prefab for mediator: {0}!", type));
            }

            PlayerPreferences.SaveRecentGui( prefabName, Container );

            viewPrefab = ResourceStorage.Instance.Get<GameObject>(prefabName);
        }

        var result = CreateInternal(parent, viewPrefab, viewModel, viewType);
        if (result == null) {
            throw new NullReferenceException(String.Format("Mediator {0} and asset {1} not link in prefab script!", viewType, prefabName));
        }
        CallOnCreateRecursive(result, prefabName);
        return result;
    }

    void CallOnCreateRecursive(ViewBase mediator, string prefabName) {
        // The true argument includes inactive children, and the result also contains the root view
        // itself.
        var childrens = (mediator.GetComponentsInChildren<MonoBehaviour>(true)).OfType<ViewBase>().ToList();
        foreach ( ViewBase child in childrens )
        {
            child.PrefabName = prefabName;
            child.OnCreate();
        }
    }

    private ViewBase CreateInternal(GameObject container, GameObject viewPrefab, IViewModel viewModel, Type type) {
        ViewBase result = null;
        if(viewPrefab != null) {
            var gui = NGUITools.AddChild(container, viewPrefab);
            result = gui.GetComponent<ViewBase>();
        } else {
            // Without a prefab, a new GameObject named "template" carries only the component of
            // the given type.
            var template = new GameObject("template");
            result = (ViewBase)template.AddComponent(type);
        }
        result.SetContainer(this.Container);
       
        // Views that are not IView are returned without a view model.
        if (!(result is IView)) {
            return result;
        }
        
        var mediatorView = (IView)result;
        if (viewModel == null) {
            // With no model supplied, the factory creates one from the view's ViewModelType.
            mediatorView.SetViewModel(_viewModelFactory.CreateViewModel(mediatorView.ViewModelType), _viewModelFactory, true);
        } else {
            if (!mediatorView.ViewModelType.IsInstanceOfType(viewModel)) {
                throw new System.ArgumentException(String.Format("ViewModel for {0} wrong. Expected: {1}, Received: {2}", mediatorView.GetType(), mediatorView.ViewModelType, viewModel.GetType()));
            }
            mediatorView.SetViewModel(viewModel, _viewModelFactory, true);

            //debug
            var name = result.name;
            // For example, a view named "Shop" becomes "Shop<ShopViewModel>".
            result.name = name + "<" + viewModel.GetType() + ">";
        }
        return result;
    }
    
    public virtual void DestroyGui(ViewBase viewBase) {
        // A null view is ignored, and Dispose runs before the GameObject is destroyed.
        if (viewBase != null) {
            viewBase.Dispose();
            GameObject.Destroy(viewBase.gameObject);
        }
    }
}
