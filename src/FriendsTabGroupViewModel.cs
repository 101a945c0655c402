
/// <summary>
/// Supplies the tab group's view model, with no members beyond its base.
/// </summary>
public class FriendsTabGroupViewModel : ViewModelBase
{
    public FriendsTabGroupViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    { }
}
