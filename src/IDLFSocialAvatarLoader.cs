/*
 * View service contract that loads user info and avatars for lists of ID strings, for league,
 * tournament top or tournament enemy sets, or into caller-supplied cache and avatar storage,
 * reporting through per-user, per-avatar and all-loaded events.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
public interface IDLFSocialAvatarLoader : IViewService
{
	void LoadLeagueAvatarByGibridId(IEnumerable<String> _hybridIds);
	void LoadTournamentTopAvatarByGibridId(IEnumerable<String> _hybridIds);
	void LoadTournamentEnemyAvatarByGibridId(IEnumerable<String> _hybridIds);
	void LoadAvatarByGibridId(IEnumerable<String> _hybridIds, CacheStorage<UserInfo> _CacheStorage, AvatarStorage _AvatarStorage);

	event Action<UserInfo> OnUserInfoLoaded;
	event Action OnAllUserInfoLoaded;
	event Action<SocialAvatar> OnAvatarLoaded;
}
