/*
 * Shows an info dialog for an object description, optionally under a parent, and says whether one
 * can be shown.
 */
using UnityEngine;

namespace Assets.Scripts.Gui.Dialog
{
    internal interface IInfoDialogService : IViewService, IServiceBase
    {
        void ShowInfoDialog(IObjectDefinitionDescription description, GameObject parent = null);
        bool CanShowInfoDialog(IObjectDefinitionDescription description);
    }
}
