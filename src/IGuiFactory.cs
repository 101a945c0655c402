/*
 * Contract for creating views by generic or runtime type under a parent, with an optional model
 * and prefab, and for destroying them.
 */
using UnityEngine;
using System;

public interface IGuiFactory: IViewService {
    T Create<T>(GameObject parent, IViewModel viewModel = null, GameObject prefab = null, bool createGO = true) where T : ViewBase;
    ViewBase Create(Type type, GameObject parent, IViewModel viewModel, GameObject prefab = null, bool createGO = true);
    void DestroyGui(ViewBase viewBase);
}
