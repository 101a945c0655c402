/*
 * Forwards a Facebook connect request to the Facebook helper service, passing the caller's
 * callback through unchanged.
 */
using System;

public class NoFriendsContentViewModel : ViewModelBase
{
    public NoFriendsContentViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory)
    { }

    public void ConnectFb(Action<ReloadResaon, bool> reloadCallback)
    {
        Use<IFaceBookHelper>().Connect(reloadCallback);
    }
}
