/*
 * Reads the friends dictionary from the container's ISocialUser service on each property access,
 * without caching it.
 */
using System.Collections.Generic;
using Guilds.Models;

public class LocationBarViewModel : ViewModelBase
{
	public LocationBarViewModel( IServiceContainer container, IViewModelFactory factory )
		: base( container, factory )
	{
	}

	public Dictionary<SocialLinkId, UserInfo> Friends
	{
		get { return _container.Use<ISocialUser>().Friends; }
	}
}
