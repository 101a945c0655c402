/// <summary>
/// Toggles the game state service's ShowScreenPlayer flag, so the training screen can hide the
/// player screen and restore it.
/// </summary>
public class ScreenTrainingCenterVM : ViewModelBase
{
    public ScreenTrainingCenterVM(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    { }

    public void ShowScreenPlayer()
    {
        this.Use<IGameStateService>().ShowScreenPlayer = true;
    }
    public void HideScreenPlayer()
    {
        this.Use<IGameStateService>().ShowScreenPlayer = false;
    }
}
