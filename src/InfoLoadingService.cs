/*
 * Resolves user, guild and avatar info, answering from caches when it can and otherwise returning
 * placeholder objects that are filled in place once a web request finishes. The public lookup
 * methods check the caches first. They then reuse any placeholder already held by a running
 * loader, and batch the rest into one request whose loader is stored in a mapper keyed by that
 * loader. Loader callbacks parse the JSON into users, guilds and members, attach members to their
 * users and guilds, cache them, mark them Loaded and drop the loader's entry. OnContainerSet must
 * run before any lookup, because it creates the caching manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Garsatia.Core.Config;
using Guilds.Models;
using Guilds.Parsing;
using Guilds.WebRequests;
using Network.WebRequestBridge;
using Newtonsoft.Json;
using Utils;
using JsonUtils = Utils.JsonUtils;
using UserId = Guilds.Models.UserId;

// ReSharper disable once CheckNamespace
public class InfoLoadingService : ServiceBase, IInfoLoadingService
{

	#region Fields

	/// <summary>
	/// Lifetime passed with every item added to the user, guild and avatar caches.
	/// </summary>
	private const float CachedDataLifeTime = 900000f;

	/// <summary>
	/// Null until OnContainerSet runs, so every cache read or write depends on that call having
	/// happened first.
	/// </summary>
	private CachingManager _caching;

	/// <summary>
	/// Pairs a loader with the request it will run, so the caller can register the loader in a
	/// mapper before starting it.
	/// </summary>
	private struct LoadingInfo
	{

		/// <summary>
		/// Chaining to this() lets the struct's auto-properties be assigned inside the constructor,
		/// which older C# compilers require for structs.
		/// </summary>
		public LoadingInfo(JSONLoader loader, AWebRequest request) : this()
		{
			Loader = loader;
			Request = request;
		}

		public JSONLoader Loader { get; private set; }

		public AWebRequest Request { get; private set; }
	}

	/// <summary>
	/// Placeholder users waiting on each player-info loader. Lookups search these lists, so a user
	/// requested again while loading gets the same object back.
	/// </summary>
	private readonly Dictionary<RequestLoader, List<UserInfo>> _usersIdToLoaderMapper = new Dictionary<RequestLoader, List<UserInfo>>();

	/// <summary>
	/// Placeholder guilds waiting on each guild-info loader, searched the same way as the user
	/// lists.
	/// </summary>
	private readonly Dictionary<RequestLoader, List<GuildInfo>> _guildsIdToLoaderMapper = new Dictionary<RequestLoader, List<GuildInfo>>();

	/// <summary>
	/// One avatar placeholder per running avatar loader. An entry also means a download for that
	/// user is already under way.
	/// </summary>
	private readonly Dictionary<AvatarLoader, DelayedLoadable<UserInfo, UnityEngine.Texture>> _avatarsIdToLoaderMapper = new Dictionary<AvatarLoader, DelayedLoadable<UserInfo, UnityEngine.Texture>>();

	/// <summary>
	/// Combined user-and-texture wrappers by user id, kept until that user's avatar is resolved.
	/// NotifyLoaderAvatarQueueLoadingOver completes and removes them.
	/// </summary>
	private readonly Dictionary<UserId, DelayedLoadableUserWithTexture> _loadAvatarsQueue = new Dictionary<UserId, DelayedLoadableUserWithTexture>();

	#endregion

	#region CallbacksOnLoadersAction

	/// <summary>
	/// Success callback for a player-info request: fills the placeholders with parsed data and
	/// releases whatever that loader still holds.
	/// </summary>
	private void OnPlayerInfoReceived(RequestLoader loader)
	{
		var jsResponse = ((JSONLoader)loader).Data;

		// Guilds and users are parsed before members because the member loop indexes both
		// dictionaries directly. It relies on the response holding the user and guild named by
		// each member.
		var guildsPart = ParseGuildPart(jsResponse);
		var userPart = ParseUserpart(jsResponse);
		var memberPart = ParseMemberPart(jsResponse);
		foreach (var userMember in memberPart)
		{
			this.Use<IModelParser>().SetProperty(userPart[userMember.UserId.HybridId], u => u.GuildMemberInfo, userMember);
			this.Use<IModelParser>().SetProperty(userPart[userMember.UserId.HybridId], u => u.GuildInfo, guildsPart[userMember.GuildId.Value]);
		}

		foreach (var userInfo in userPart)
		{
			// Also removes the user from this loader's own list. Once that list is empty, the
			// loader is closed and dropped from the mapper, so the check further down then finds
			// nothing.
			CancelUserLoading(userInfo.Value.UserId);
			this.Use<IModelParser>().SetProperty(userInfo.Value, u => u.Loaded, true);
			// Only users requested together with their avatar have a queue entry. For them the
			// avatar lookup starts here, now that the photo URL has been parsed.
			if (_loadAvatarsQueue.ContainsKey(new UserId(userInfo.Key)))
			{
				GetAvatarFromCacheOrDownload(userInfo.Value);
			}
		}
		foreach (var guildInfo in guildsPart)
		{
			this.Use<IModelParser>().SetProperty(guildInfo.Value, g => g.Loaded, true);
		}

		// Requested users missing from the response are still marked Loaded and their queued
		// wrapper is completed without a texture, so nobody waits on them.
		if (_usersIdToLoaderMapper.ContainsKey(loader))
		{
			foreach (var user in _usersIdToLoaderMapper[loader].Except(userPart.Values).ToArray())
			{
				this.Use<IModelParser>().SetProperty(user, u => u.Loaded, true);
				NotifyLoaderAvatarQueueLoadingOver(user.UserId);
			}
		}
		_usersIdToLoaderMapper.Remove(loader);
	}

	private void OnPlayerInfoFailed(RequestLoader loader)
	{
		OnLoadingFailed(loader, _usersIdToLoaderMapper);
	}

	/// <summary>
	/// Fills the placeholder and raises change notifications for Item and then Loaded. It then
	/// completes the queued wrapper with the texture. The cache write runs whether or not a
	/// placeholder is still registered.
	/// </summary>
	private void OnAvatarRecieved(AvatarLoader loader)
	{
		if (_avatarsIdToLoaderMapper.ContainsKey(loader))
		{
			var avatar = _avatarsIdToLoaderMapper[loader];
			avatar.Item = loader.Avatar;
			avatar.Loaded = true;
			this.Use<IModelBindingService>().OnPropertyChanged(avatar, "Item", null, avatar.Item);
			this.Use<IModelBindingService>().OnPropertyChanged(avatar, "Loaded", false, true);
			_avatarsIdToLoaderMapper.Remove(loader);
			NotifyLoaderAvatarQueueLoadingOver((UserId)avatar.Id, avatar.Item);
		}
		_caching.AvatarsCache.AddItem(loader.UserId, loader.Avatar, CachedDataLifeTime);
	}

	/// <summary>
	/// The queued wrapper is completed first, even for an unregistered loader. The placeholder is
	/// then marked Loaded with its Item left unset.
	/// </summary>
	private void OnAvatarFailed(AvatarLoader loader)
	{
		NotifyLoaderAvatarQueueLoadingOver(loader.UserId);
		if (!_avatarsIdToLoaderMapper.ContainsKey(loader))
		{
			return;
		}
		var avatar = _avatarsIdToLoaderMapper[loader];
		this.Use<IModelParser>().SetProperty(avatar, t => t.Loaded, true);
		_avatarsIdToLoaderMapper.Remove(loader);
	}

	/// <summary>
	/// Same flow as OnPlayerInfoReceived, but for a guild request. Afterwards, guilds asked for but
	/// absent from the response are marked Loaded.
	/// </summary>
	private void OnGuildInfoRecieved(RequestLoader loader)
	{
		var jsResponse = ((JSONLoader)loader).Data;

		var guildsPart = ParseGuildPart(jsResponse);
		var userPart = ParseUserpart(jsResponse);
		var memberPart = ParseMemberPart(jsResponse);

		foreach (var userMember in memberPart)
		{
			this.Use<IModelParser>().SetProperty(userPart[userMember.UserId.HybridId], u => u.GuildMemberInfo, userMember);
			this.Use<IModelParser>().SetProperty(userPart[userMember.UserId.HybridId], u => u.GuildInfo, guildsPart[userMember.GuildId.Value]);
		}

		foreach (var userInfo in userPart)
		{
			CancelUserLoading(userInfo.Value.UserId);
			this.Use<IModelParser>().SetProperty(userInfo.Value, u => u.Loaded, true);
			if (_loadAvatarsQueue.ContainsKey(new UserId(userInfo.Key)))
			{
				GetAvatarFromCacheOrDownload(userInfo.Value);
			}
		}
		foreach (var guildInfo in guildsPart)
		{
			this.Use<IModelParser>().SetProperty(guildInfo.Value, g => g.Loaded, true);
		}

		if (_guildsIdToLoaderMapper.ContainsKey(loader))
		{
			foreach (var guild in _guildsIdToLoaderMapper[loader].Except(guildsPart.Values))
			{
				this.Use<IModelParser>().SetProperty(guild, g => g.Loaded, true);
			}
		}
		_guildsIdToLoaderMapper.Remove(loader);
	}

	private void OnGuildInfoFailed(RequestLoader loader)
	{
		OnLoadingFailed(loader, _guildsIdToLoaderMapper);
	}

	/// <summary>
	/// Does nothing for users that are not queued. The texture is set and announced before Loaded,
	/// so a listener on Loaded already sees it.
	/// </summary>
	private void NotifyLoaderAvatarQueueLoadingOver(UserId userId, UnityEngine.Texture avatar = null)
	{
		if (!_loadAvatarsQueue.ContainsKey(userId))
		{
			return;
		}
		var avatarLoadingInfo = _loadAvatarsQueue[userId];
		avatarLoadingInfo.Loaded = true;
		if (avatar != null)
		{
			avatarLoadingInfo.Texture = avatar;
			this.Use<IModelBindingService>().OnPropertyChanged(avatarLoadingInfo, "Texture", null, avatar);
		}
		this.Use<IModelBindingService>().OnPropertyChanged(avatarLoadingInfo, "Loaded", false, true);
		_loadAvatarsQueue.Remove(userId);
	}

	/// <summary>
	/// Shared failure path: marks every item of the loader Loaded with no data filled in, and
	/// completes the avatar wrapper for users. A loader already cancelled or removed is ignored.
	/// </summary>
	private void OnLoadingFailed<TLoader, TItem>(TLoader loader, Dictionary<TLoader, List<TItem>> loaderMapper) where TItem : IDelayedLoadable, INotifyingEntity
	{
		if (!loaderMapper.ContainsKey(loader))
		{
			return;
		}
		var items = loaderMapper[loader];
		var parser = this.Use<IModelParser>();
		foreach (var item in items)
		{
			parser.SetProperty(item, i => i.Loaded, true);
			var user = item as UserInfo;
			if (user == null)
			{
				continue;
			}
			NotifyLoaderAvatarQueueLoadingOver(user.UserId);
		}

		loaderMapper.Remove(loader);
	}
	#endregion

	#region Load

	/// <summary>
	/// Sends one batched request for all the given placeholders. The parser reads a user's "links"
	/// object only when the response holds one.
	/// </summary>
	private void DownloadUserInfo(List<UserInfo> userInfos)
	{
		var action = "get player infoes";
		string url = this.Use<IConfig>().PlayerInfoRoute;

		var requestParams = new UsersInfoesRequest
		{
			users = userInfos.Select(u => u.UserId).ToArray(),
			links = true,

			version = 1
		};

		// The loader is put into the mapper before Load is called, so the callbacks find its list
		// whenever they run.
		var loadingData = CreateLoader(url, requestParams, OnPlayerInfoReceived, OnPlayerInfoFailed);

		_usersIdToLoaderMapper[loadingData.Loader] = userInfos;

		loadingData.Loader.Load(loadingData.Request, action);
	}

	/// <summary>
	/// For this build type nothing is downloaded. The placeholder is never registered, so
	/// OnAvatarFailed only completes the queued wrapper, and the returned texture placeholder stays
	/// not Loaded.
	/// </summary>
	private void DownloadAvatar(UserInfo userInfo, DelayedLoadable<UserInfo, UnityEngine.Texture> texture)
	{
		var avatarLoader = AvatarLoader.Create(userInfo);
		if (this.Use<IConfig>().BuildTypeId == BuildType.Amazon)
		{
			OnAvatarFailed(avatarLoader);
			return;
		}
		_avatarsIdToLoaderMapper[avatarLoader] = texture;
		avatarLoader.onComplete += OnAvatarRecieved;
		avatarLoader.onFail += OnAvatarFailed;
		avatarLoader.LoadAvatar();
	}

	private void DownloadGuildsInfoes(List<GuildInfo> guildsInfoes)
	{
		var action = "get guilds infoes";
		var requestParams = new GuildsInfoesRequest
		{
			GuildIds = guildsInfoes.Select(g => g.GuildId.Value).ToArray()
		};
		var url = this.Use<IConfig>().GetGuildInfoURL;

		var loadingData = CreateLoader(url, requestParams, OnGuildInfoRecieved, OnGuildInfoFailed);

		_guildsIdToLoaderMapper[loadingData.Loader] = guildsInfoes;

		loadingData.Loader.Load(loadingData.Request, action);
	}

	/// <summary>
	/// Serializes the parameters as compact JSON under a single "params" field and resolves the
	/// route to a full URL. Both callbacks are attached, but nothing is loaded until the caller
	/// calls Load.
	/// </summary>
	private LoadingInfo CreateLoader(string url, IRequestParams requestParams, Action<RequestLoader> onSuccess, Action<RequestLoader> onError)
	{
		var reqParam = new Dictionary<string, string> { 
			{ "params", JsonUtils.Serialize(requestParams, Formatting.None) }
		};
		var requestData = new JsonGameRequest(this.Use<IConfig>().GetRouteURL(url), reqParam, Container);
		var request = requestData.ToWebRequest();

		var loader = new JSONLoader(this.Use<IConfig>().Factory);
		loader.OnComplete += onSuccess;
		loader.OnError += onError;
		return new LoadingInfo(loader, request);
	}

	#endregion

	#region Parse

	/// <summary>
	/// Results are keyed by the raw id string, which the callbacks match against HybridId. A
	/// pending placeholder is reused so callers' objects are filled in place. Each user is cached
	/// after the name is decoded.
	/// </summary>
	private Dictionary<string, UserInfo> ParseUserpart(AJSValue jsResponse)
	{
		var usersData = jsResponse["users"];
		var result = new Dictionary<string, UserInfo>();
		foreach (var userId in usersData.GetPropertyNames())
		{
			var user = GetLoadingUser(userId);
			if (user == null)
			{
				user = new UserInfo();
				user.UserId = new UserId(userId);
			}
			this.Use<IModelParser>().ParseModel(user, null, usersData[userId], null, null);

			TryParseUserAvatarLink(usersData[userId], user);
			TryDecodeUsersName(user);
			_caching.UsersCache.AddItem(user.UserId, user, CachedDataLifeTime);
			result.Add(userId, user);
		}
		return result;
	}

	/// <summary>
	/// Same reuse-or-create and cache steps as for users, but for the "guilds" object keyed by
	/// guild id string.
	/// </summary>
	private Dictionary<string, GuildInfo> ParseGuildPart(AJSValue jsResponse)
	{
		var guildsData = jsResponse["guilds"];
		var result = new Dictionary<string, GuildInfo>();
		foreach (var guildId in guildsData.GetPropertyNames())
		{
			var guild = GetLoadingGuild(guildId);
			if (guild == null)
			{
				guild = new GuildInfo(Container);
				guild.GuildId = new SId<Guild>(guildId);
			}
			this.Use<IModelParser>().ParseModel(guild, null, guildsData[guildId], null, null);

			_caching.GuildsCache.AddItem(guild.GuildId, guild, CachedDataLifeTime);
			result.Add(guildId, guild);
		}
		return result;
	}

	/// <summary>
	/// Each property of "guild_members" is keyed by a user id. UserId is set after parsing, so the
	/// key wins over any parsed value.
	/// </summary>
	private List<GuildMemberInfo> ParseMemberPart(AJSValue jsResponse)
	{
		var guildMembersData = jsResponse["guild_members"];
		var result = new List<GuildMemberInfo>();
		foreach (var member in guildMembersData.GetPropertyNames())
		{
			var gMemberInfo = new GuildMemberInfo();
			this.Use<IModelParser>().ParseModel(gMemberInfo, null, guildMembersData[member], null, null);
			gMemberInfo.UserId = new UserId(member);
			result.Add(gMemberInfo);
		}
		return result;
	}

	/// <summary>
	/// UserName arrives as Base64 of UTF-8 text. A value that is not valid Base64 makes
	/// Convert.FromBase64String throw FormatException.
	/// </summary>
	private void TryDecodeUsersName(UserInfo user)
	{
		if (string.IsNullOrEmpty(user.UserName))
		{
			return;
		}
		var data = Convert.FromBase64String(user.UserName);
		this.Use<IModelParser>().SetProperty(user, u => u.UserName, SocialFriendNameValidator.RemoveSurrogateSymbols(System.Text.Encoding.UTF8.GetString(data)));
	}

	/// <summary>
	/// Copies every link into Links, then takes the first network present in the order FB, GC, GGS,
	/// WP. FB builds the photo URL from the link id. The others take the photo only from a matching
	/// social friend, otherwise PhotoUrl is left as parsed.
	/// </summary>
	private void TryParseUserAvatarLink(AJSValue userData, UserInfo userInfo)
	{
		if (!userData.HasProperty("links"))
		{
			return;
		}
		var linksJsInstance = userData["links"];

		userInfo.Links = new Dictionary<string, string>();
		foreach (var link in linksJsInstance.GetPropertyNames())
		{
			userInfo.Links.Add(link, linksJsInstance[link].AsString);
		}
		var availableLinks = userInfo.Links;
		if (availableLinks.ContainsKey(SocialNetwork.FB.ToString()))
		{
			userInfo.SocialLinkId = new SocialLinkId(availableLinks[SocialNetwork.FB.ToString()], SocialNetwork.FB);
			userInfo.SocialNetwork = SocialNetwork.FB;
			userInfo.PhotoUrl = string.Format("https://graph.facebook.com/{0}/picture?width=128&height=128", userInfo.SocialLinkId);
		}
		else if (availableLinks.ContainsKey(SocialNetwork.GC.ToString()))
		{
			userInfo.SocialLinkId = new SocialLinkId(availableLinks[SocialNetwork.GC.ToString()], SocialNetwork.GC);
			userInfo.SocialNetwork = SocialNetwork.GC;
			if (this.Use<ISocialUser>().IsFriend(userInfo.SocialLinkId))
			{
				userInfo.PhotoUrl = this.Use<ISocialUser>().Friends[userInfo.SocialLinkId].PhotoUrl;
			}
		}
		else if (availableLinks.ContainsKey(SocialNetwork.GGS.ToString()))
		{
			userInfo.SocialLinkId = new SocialLinkId(availableLinks[SocialNetwork.GGS.ToString()], SocialNetwork.GGS);
			userInfo.SocialNetwork = SocialNetwork.GGS;
			if (this.Use<ISocialUser>().IsFriend(userInfo.SocialLinkId))
			{
				userInfo.PhotoUrl = this.Use<ISocialUser>().Friends[userInfo.SocialLinkId].PhotoUrl;
			}
		}
		else if (availableLinks.ContainsKey(SocialNetwork.WP.ToString()))
		{
			userInfo.SocialLinkId = new SocialLinkId(availableLinks[SocialNetwork.WP.ToString()], SocialNetwork.WP);
			userInfo.SocialNetwork = SocialNetwork.WP;
			if (this.Use<ISocialUser>().IsFriend(userInfo.SocialLinkId))
			{
				userInfo.PhotoUrl = this.Use<ISocialUser>().Friends[userInfo.SocialLinkId].PhotoUrl;
			}
		}
	}

	#endregion

	public override void OnContainerSet()
	{
		_caching = new CachingManager(Container);
	}

	/// <summary>
	/// Null entries are skipped; every other guild replaces any cached entry with the same id.
	/// </summary>
	public void StoreGuildsInCache(IEnumerable<GuildInfo> guildsToStore)
	{
		foreach (var guild in guildsToStore)
		{
			if (guild == null)
			{
				continue;
			}
			_caching.GuildsCache.AddItem(guild.GuildId, guild, CachedDataLifeTime);
		}
	}

	/// <summary>
	/// Matches users by an SId built from HybridId. Every loader left with an empty list is closed
	/// and removed.
	/// </summary>
	public void CancelUserLoading(UserId id)
	{
		CancelLoading(id, _usersIdToLoaderMapper, u => new SId<UserInfo>(u.UserId.HybridId));
	}

	public void CancelGuildLoading(SId<Guild> id)
	{
		CancelLoading(id, _guildsIdToLoaderMapper, g => g.GuildId);
	}

	/// <summary>
	/// Disposes the matching avatar loader. Neither its placeholder nor any queued wrapper is
	/// marked Loaded here.
	/// </summary>
	public void CancelTextureLoading(UserId id)
	{
		if (id.HybridId == null)
		{
			throw new ArgumentNullException("id", "An attempt to cancel texture loading with null id!");
		}
		// When nothing matches, FirstOrDefault on a dictionary returns a default pair whose Key is
		// null, which is checked next.
		var loader = _avatarsIdToLoaderMapper.FirstOrDefault(p => p.Value.Id.Value == id.HybridId);
		if (loader.Key == null)
		{
			return;
		}
		_avatarsIdToLoaderMapper.Remove(loader.Key);
		loader.Key.Dispose();
	}

	public GuildInfo GetGuildFromCacheOrDownload(SId<Guild> id)
	{
		return GetGuildsFromCacheOrDownload(new[] { id }).First();
	}

	/// <summary>
	/// Result order follows the input. For ids A cached, B pending and C unknown, it returns the
	/// cached A, the pending B and a new C, and only C is sent in one request. A null id throws
	/// before any download starts.
	/// </summary>
	public List<GuildInfo> GetGuildsFromCacheOrDownload(IEnumerable<SId<Guild>> ids)
	{
		if (ids == null)
		{
			throw new ArgumentNullException("ids");
		}
		var result = new List<GuildInfo>();
		var unknown = new List<GuildInfo>();
		foreach (var guildId in ids)
		{
			if (guildId.Value == null)
			{
				throw new ArgumentNullException("ids", "An attempt to get guild info with null id!");
			}
			CachedResult<Guild, GuildInfo> guild = _caching.GuildsCache.GetItem(guildId);
			if (guild.Success)
			{
				result.Add(guild.Value);
				continue;
			}
			var loadingGuild = GetLoadingGuild(guildId.Value);
			if (loadingGuild == null)
			{
				loadingGuild = new GuildInfo(Container) { GuildId = guildId, Loaded = false };
				unknown.Add(loadingGuild);
			}
			result.Add(loadingGuild);
		}
		if (unknown.Any())
		{
			DownloadGuildsInfoes(unknown);
		}
		return result;
	}

	/// <summary>
	/// Works the same way as the guild lookup. An empty id throws ArgumentNullException, and any
	/// ids already handled are kept only in the discarded result.
	/// </summary>
	public List<UserInfo> GetUsersFromCacheOrDownload(IEnumerable<UserId> userIds)
	{
		if (userIds == null)
		{
			throw new ArgumentNullException("userIds");
		}
		var result = new List<UserInfo>();
		var unknown = new List<UserInfo>();
		foreach (var userId in userIds)
		{
			if (userId.IsEmpty)
			{
				throw new ArgumentNullException("userIds", "An attempt to get user info with null id!");
			}
			CachedResult<UserInfo, UserInfo> user = _caching.UsersCache.GetItem(userId);
			if (user.Success)
			{
				result.Add(user.Value);
				continue;
			}
			var loadingUser = GetLoadingUser(userId.HybridId);
			if (loadingUser == null)
			{
				loadingUser = new UserInfo { UserId = userId, Loaded = false };
				unknown.Add(loadingUser);
			}
			result.Add(loadingUser);
		}
		if (unknown.Any())
		{
			DownloadUserInfo(unknown);
		}
		return result;
	}

	public UserInfo GetUserFromCacheOrDownload(UserId userId)
	{
		return GetUsersFromCacheOrDownload(new[] { userId }).First();
	}

	/// <summary>
	/// Checked in order: a cache hit completes the queued wrapper and returns a loaded item. A
	/// download already under way returns its placeholder. No photo URL gives a loaded item with a
	/// null texture. Otherwise a download starts.
	/// </summary>
	public DelayedLoadable<UserInfo, UnityEngine.Texture> GetAvatarFromCacheOrDownload(UserInfo userInfo)
	{
		if (userInfo.UserId.IsEmpty)
		{
			throw new ArgumentNullException("userInfo", "An attempt to get avatar with null id!");
		}
		var texture = _caching.AvatarsCache.GetItem(userInfo.UserId);
		if (texture.Success)
		{
			NotifyLoaderAvatarQueueLoadingOver(userInfo.UserId, texture.Value);
			return new DelayedLoadable<UserInfo, UnityEngine.Texture>(texture.Id, texture.Value, true);
		}
		var t = GetLoadingAvatar(userInfo.UserId);
		if (t != null)
		{
			return t;
		}
		if (string.IsNullOrEmpty(userInfo.PhotoUrl))
		{
			t = new DelayedLoadable<UserInfo, UnityEngine.Texture>(userInfo.UserId, null, true);
			NotifyLoaderAvatarQueueLoadingOver(userInfo.UserId);
		}
		else
		{
			t = new DelayedLoadable<UserInfo, UnityEngine.Texture>(userInfo.UserId, null, false);
			DownloadAvatar(userInfo, t);
		}
		return t;
	}

	public List<DelayedLoadableUserWithTexture> GetUsersWithAvatarsFromCacheOrDownload(IEnumerable<UserId> usersIds)
	{
		var users = GetUsersFromCacheOrDownload(usersIds);
		var result = new List<DelayedLoadableUserWithTexture>();
		foreach (var user in users)
		{
			// A user that is already queued gets the queued wrapper back, so every caller holds
			// the one wrapper that the callbacks fill.
			var userWithAvatarLoading = _loadAvatarsQueue.ContainsKey(user.UserId) ? _loadAvatarsQueue[user.UserId] : new DelayedLoadableUserWithTexture(null, user, false);
			if (!_loadAvatarsQueue.ContainsKey(user.UserId))
			{
				_loadAvatarsQueue.Add(user.UserId, userWithAvatarLoading);
			}
			result.Add(userWithAvatarLoading);
			// A user still loading has no photo URL yet. Its avatar lookup is started by the info
			// callback, which checks this queue.
			if (!user.Loaded)
			{
				continue;
			}
			var avatarUpdating = GetAvatarFromCacheOrDownload(user);
			// A cache hit or missing photo URL has already completed and removed the wrapper
			// inside GetAvatarFromCacheOrDownload.
			if (avatarUpdating.Loaded)
			{
				userWithAvatarLoading.Loaded = true;
			}
		}
		return result;
	}

	public DelayedLoadableUserWithTexture GetUserWithAvatarFromCacheOrDownload(UserId userId)
	{
		return GetUsersWithAvatarsFromCacheOrDownload(new[] { userId }).First();
	}

	#region Cancelling

	/// <summary>
	/// Removes the first item whose id matches from each loader's list. Loaders whose lists end up
	/// empty, including ones already empty, are collected and closed after the loop, because
	/// removing entries while enumerating the dictionary would throw.
	/// </summary>
	private void CancelLoading<TId, TItem>(SId<TId> id, Dictionary<RequestLoader, List<TItem>> _loaderMapper, Func<TItem, SId<TId>> getId)
	{
		var loadingsForCancel = new List<KeyValuePair<RequestLoader, List<TItem>>>();
		foreach (var loader in _loaderMapper)
		{
			// ReSharper disable once AccessToForEachVariableInClosure
			var item = loader.Value.FirstOrDefault(i => getId(i) == id);
			if (item != null)
			{
				loader.Value.Remove(item);
			}
			if (!loader.Value.Any())
			{
				loadingsForCancel.Add(loader);
			}
		}
		loadingsForCancel.ForEach(p =>
		{
			_loaderMapper.Remove(p.Key);
			p.Key.Close();
		});
	}

	#endregion

	#region Loading Searching

	/// <summary>
	/// Linear search over every pending user list, comparing HybridId strings. Returns null when no
	/// loader holds the user.
	/// </summary>
	private UserInfo GetLoadingUser(string userId)
	{
		return _usersIdToLoaderMapper.Select(p => p.Value).SelectMany(u => u).FirstOrDefault(u => u.UserId.HybridId == userId);
	}

	private DelayedLoadable<UserInfo, UnityEngine.Texture> GetLoadingAvatar(UserId userId)
	{
		// Compares by converting the user id to SId<UserInfo>, the id type the placeholders carry.
		return _avatarsIdToLoaderMapper.Values.FirstOrDefault(v => v.Id == (SId<UserInfo>)userId);
	}

	private GuildInfo GetLoadingGuild(string guildId)
	{
		// Linear search over every pending guild list, comparing id strings. Returns null when
		// none matches.
		return _guildsIdToLoaderMapper.Select(p => p.Value).SelectMany(g => g).FirstOrDefault(g => g.GuildId.Value == guildId);
	}

	#endregion

	/// <summary>
	/// Closes every request loader, disposes every avatar loader and clears the three mappers.
	/// Placeholders are not marked Loaded, and the avatar queue and caches are kept.
	/// </summary>
	public void Reset()
	{
		foreach (var loader in _usersIdToLoaderMapper)
		{
			loader.Key.Close();
		}
		_usersIdToLoaderMapper.Clear();
		foreach (var loader in _guildsIdToLoaderMapper)
		{
			loader.Key.Close();
		}
		_guildsIdToLoaderMapper.Clear();
		foreach (var loader in _avatarsIdToLoaderMapper)
		{
			loader.Key.Dispose();
		}
		_avatarsIdToLoaderMapper.Clear();
	}
}
