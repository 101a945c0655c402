/// <summary>
/// View-model base shared by drop-down dialogs; it adds no members of its own.
/// </summary>
public class DropDownDialogViewModel : ViewModelBase
{
    public DropDownDialogViewModel(IServiceContainer container, IViewModelFactory factory):base(container, factory)
    { }
}
