/*
 * View model for scene objects that only passes its container and factory to ViewModelBase.
 */
namespace Assets.Scripts.GameObjects.Buildings
{
    internal class SceneObjectViewModel : ViewModelBase
    {
        public SceneObjectViewModel(IServiceContainer container, IViewModelFactory factory)
            : base(container, factory)
        {
        }
    }
}
