using Garsatia.Gui;
using UnityEngine;

namespace Assets.Scripts.Gui.Dialog
{
    [InstantiateAtRegister]
    internal class InfoDialogService : ServiceBase, IViewService, IInfoDialogService
    {
        public static InfoDialogService I { get; private set; }

        public override void OnContainerSet()
        {
            base.OnContainerSet();
            I = this;
        }

        public void ShowInfoDialog(IObjectDefinitionDescription description, GameObject parent = null)
        {
            if (description == null)
                return;

            var type = TypeMapAttribute.GetTypeByEnum(description.InfoType);
            if(type == null)
                return;

            // If the created view is not an IInfoView, it is left uninitialised.
            var infoView = Use<IGuiManager>().CreateView(type,parent) as IInfoView;
            if (infoView != null) infoView.InitForInfo(description);
        }

        public bool CanShowInfoDialog(IObjectDefinitionDescription description)
        {
            return description != null && description.InfoType != InfoType.None;
        }
    }
}
