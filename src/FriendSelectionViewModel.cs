/*
 * Exposes the social user's friends keyed by social link id, read from the service on every
 * access.
 */
using System.Collections.Generic;

public class FriendSelectionViewModel : ViewModelBase
{
	public Dictionary<Guilds.Models.SocialLinkId, UserInfo> Friends
	{
		get
		{
			return this.Use<ISocialUser>().Friends;
		}
	}

	public FriendSelectionViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}
}
