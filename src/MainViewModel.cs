/// <summary>
/// Forwards its container and factory to ViewModelBaseTemp and adds no members of its own.
/// </summary>
public class MainViewModel : ViewModelBaseTemp {

    public MainViewModel(Container container, IViewModelFactory pool) : base(container, pool)
    {
        
    }
}
