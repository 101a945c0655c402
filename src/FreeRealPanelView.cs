/*
 * Binds the shared free-resource panel to the real-balance ad view model.
 */
using UnityEngine;

public class FreeRealPanelView : FreeResourcePanelView<FreeRealPanelViewModel>
{
}
