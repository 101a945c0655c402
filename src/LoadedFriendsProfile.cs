using Guilds.Models;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

/// <summary>
/// A friend as a social network reports it: link id, name, photo URL, and whether the friend
/// already plays the game.
/// </summary>
public class LoadedFriendsProfile : UserProfile
{
	public LoadedFriendsProfile(SocialLinkId linkId, string name, string photoUrl, bool isPlayingGame)
		: base(name, linkId.Id, true, UserState.Offline, null)
	{
		SocialType = linkId.SocialNetwork;
		PhotoUrl = photoUrl;
		IsPlayingGame = isPlayingGame;
	}

	public SocialNetwork SocialType { get; private set; }

	public string PhotoUrl { get; set; }

	public bool IsPlayingGame { get; private set; }
}
