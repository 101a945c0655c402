/*
 * Exposes the social user's friends map, read from the container on each access.
 */
using System.Collections.Generic;
using Guilds.Models;

public class GiftItemViewModel : ViewModelBase
{
	public GiftItemViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
	{
	}

	public Dictionary<SocialLinkId, UserInfo> Friends
	{
		get
		{
			return this._container.Use<ISocialUser>().Friends;
		}
	}
}
