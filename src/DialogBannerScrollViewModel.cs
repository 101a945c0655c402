/// <summary>
/// Adds nothing to ViewModelBase; it only forwards the container and factory.
/// </summary>
public class DialogBannerScrollViewModel : ViewModelBase
{
  public DialogBannerScrollViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) { }
}
