/*
 * Caches guild info, user info and avatar textures, returning a cached entry or starting a
 * download. Avatar results are DelayedLoadable wrappers. Each kind of load can be cancelled by id,
 * and the service is resettable as IResettable.
 */
using System.Collections.Generic;
using Guilds.Models;
using UnityEngine;

public interface IInfoLoadingService : IResettable, IServiceBase
{
	void StoreGuildsInCache(IEnumerable<GuildInfo> guildsToStore);

	GuildInfo GetGuildFromCacheOrDownload(SId<Guild> id);

	List<GuildInfo> GetGuildsFromCacheOrDownload(IEnumerable<SId<Guild>> ids);

	List<UserInfo> GetUsersFromCacheOrDownload(IEnumerable<UserId> userIds);

	UserInfo GetUserFromCacheOrDownload(UserId userId);

	DelayedLoadable<UserInfo, Texture> GetAvatarFromCacheOrDownload(UserInfo userInfo);

	List<DelayedLoadableUserWithTexture> GetUsersWithAvatarsFromCacheOrDownload(IEnumerable<UserId> usersIds);

	DelayedLoadableUserWithTexture GetUserWithAvatarFromCacheOrDownload(UserId userId);

	void CancelUserLoading(UserId id);

	void CancelGuildLoading(SId<Guild> id);

	void CancelTextureLoading(UserId id);
}
