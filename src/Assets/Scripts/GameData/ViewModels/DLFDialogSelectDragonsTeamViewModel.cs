namespace Assets.Scripts.GameData.ViewModels
{
    public class DLFDialogSelectDragonsTeamViewModel : ViewModelBase
    {
        public DLFDialogSelectDragonsTeamViewModel(Container container, IViewModelFactory factory)
            : base(container, factory)
        {
        }

        public DragonPreviewCamera RenderTextureCamera
        {
            get
            {
                // Resolved through the map screen services on every read; this view model never
                // stores it.
                return Use<IScreenMapServices>().DragonPreviewCamera;
            }
        }
    }
}
