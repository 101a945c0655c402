/*
 * View model for the friend invite dialog; it adds nothing to the base constructor.
 */
using Garsatia.Gui;

public class DialogFriendInviteViewModel : ViewModelBase
{
    public DialogFriendInviteViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {

    }
}
