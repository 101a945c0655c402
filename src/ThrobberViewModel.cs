
/// <summary>
/// A view model with no state or behavior beyond its base class.
/// </summary>
public class ThrobberViewModel : ViewModelBase
{
	public ThrobberViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}
}
