/// <summary>
/// Passes its container and factory to ViewModelBaseTemp and adds no members of its own.
/// </summary>
public class DialogGoldenClawTraiderViewModel : ViewModelBaseTemp
{
    public DialogGoldenClawTraiderViewModel(Container container,IViewModelFactory pool) : base(container, pool)
    {
    }
}
