using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base for scenario. Scenario is a set of position gui and service in time
/// </summary>
public abstract class ScenarioBase<TViewModel> : ViewBaseForViewModel<TViewModel>, IScenario
    where TViewModel : class, IViewModel
{
    private readonly List<Type> _keepedViews = new List<Type>();

    protected ScenarioBase() {}

    /// <summary>
    /// Scenario steps. Do not return null
    /// </summary>
    public abstract IEnumerable<IScenarioStep> Scenario();

    protected override void OnDispose() {
        UnityEngine.Object.Destroy(gameObject);
        base.OnDispose();
    }

    public override ViewType ViewType {
        get { return ViewType.Scenario; }
    }

    /// <summary>
    /// Scenario keep view living even if next scenario started
    /// </summary>
    public virtual void KeepAlive<T>() where T : ViewBase {
        // Duplicates are allowed; they do not change the result of CanDestroyView.
        _keepedViews.Add(typeof (T));
    }


    /// <summary>
    /// The dialog layer is checked first, so a matching dialog wins over a matching screen. Returns
    /// null if neither current view is a T.
    /// </summary>
    public T GetCurrentView<T>() where T : ViewBase {
        var view = Use<IGuiManager>().Dialog.Current as T;
        if (view == null) {
            view = Use<IGuiManager>().Screen.Current as T;
        }
        return view;
    }


    /// <summary>
    /// True only for types registered through KeepAlive. This is an exact type match, so subclasses
    /// of a kept type do not count.
    /// </summary>
    public bool CanDestroyView(Type type) {
        return _keepedViews.Contains(type);
    }


    public Type VmType
    {
        get { return typeof(TViewModel); }
    }
}
