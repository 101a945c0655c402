/*
 * Binds the shared free-resource panel to the energy ad view model.
 */
using UnityEngine;

public class FreeEnergyPanelView : FreeResourcePanelView<FreeEnergyPanelViewModel>
{
}
