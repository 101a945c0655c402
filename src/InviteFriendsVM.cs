using Guilds.Models;

/// <summary>
/// A Facebook invitation: one friend when a link id is given, otherwise the network's own
/// invite dialog for choosing friends.
/// </summary>
public class InviteFriendsVM : ViewModelBase
{
	public InviteFriendsVM(IServiceContainer container, IViewModelFactory factory) : this(container, factory, SocialLinkId.Empty, null)
	{
	}

	public InviteFriendsVM(IServiceContainer container, IViewModelFactory factory, SocialLinkId friendLinkId, string name) : base(container, factory)
	{
		FriendLinkId = friendLinkId;
		Name = name;
	}

	public SocialLinkId FriendLinkId { get; private set; }

	public string Name { get; private set; }

	public void Invite()
	{
		Use<IFacebookProvider>().InviteFriend(FriendLinkId.Id, Name, null);
	}
}
