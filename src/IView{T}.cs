/*
 * Typed view contract that binds a view model of the contravariant type T.
 */
using System;
using UnityEngine;

public interface IView<in T>:IDisposable, IView where T : IViewModel {
    void SetViewModel(T model);
}
