
/// <summary>
/// Provides the friend row's view model, whose one check reports whether the given help info has
/// any sun available.
/// </summary>
public class FriendStateViewModel : ViewModelBase
{
	public FriendStateViewModel(IServiceContainer container, IViewModelFactory factory)
		: base(container, factory)
	{		
	}

	public bool IsSunAvailable(HelpInfo info)
	{
		return info.GetSunAvailable() > 0;
	}
}
