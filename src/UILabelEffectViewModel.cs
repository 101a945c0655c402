/*
 * A view model with no members of its own; it only passes the container and factory to the base.
 */
using UnityEngine;


using Garsatia;
using Garsatia.Core;
using Garsatia.Gui;

public class UILabelEffectViewModel : ViewModelBase
{
    public UILabelEffectViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory) {}
}
