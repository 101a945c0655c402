using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Any GUI object.
/// </summary>
public interface IView : IDisposable
{
    /// <summary>
    /// A view holds at most one view model; SetViewModel throws if one is already set, and
    /// GetViewModel throws if none is.
    /// </summary>
    Type ViewModelType { get; }
    bool ContainsViewModel { get; }

    /// <exception cref="InvalidOperationException">Thrown if Model is not set.</exception>
    IViewModel GetViewModel();

	/// <exception cref="ArgumentNullException">Thrown if model == null.</exception>
	/// <exception cref="InvalidOperationException">Thrown if View already has model.</exception>
    /// <exception cref="InvalidOperationException">ViewCreated is null.</exception>
    void SetViewModel(IViewModel model, IViewModelFactory factory, bool setForChildren = true);

	/// <exception cref="ArgumentNullException">Thrown if container == null.</exception>
    /// <exception cref="InvalidOperationException">Thrown if View is already belongs to another layout class.</exception>
    void SetContainer(IServiceContainer container);

    /// <summary>
    /// Lets owners check for disposal before touching a view again.
    /// </summary>
    bool IsDisposed { get; }
}
