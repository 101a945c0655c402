/*
 * Loads and caches the player's social data: friends merged from Game Center, Facebook, fake users
 * and in-game friendship, the friend and global leaderboards, a tournament top list, and whose map
 * is being viewed. A friend load runs as a TaskQueue. It fetches both platform lists in parallel,
 * resolves hybrid ids with one service call and player info with a second, writes the result into
 * ISocialUser.Friends, and removes duplicates before waiting callbacks fire. A leaderboard load
 * first makes sure friends are loaded, then asks the leaderboard service and builds four sorted
 * lists capped at 100 entries. Callers wait on private events; the friend and leaderboard events
 * are cleared after firing, and boolean loading flags either queue or drop calls that arrive
 * during a load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Guilds;
using Guilds.Models;
using Guilds.Parsing;
using Newtonsoft.Json;
using UnityEngine.SocialPlatforms;
using System.Linq.Expressions;
using UnityEngine;
using Utils;

public class SocialManager : ServiceBase, IResettable, IServiceBase, IModelService, ISocialManager
{
    #region Events

    /// <summary>
    /// Raised at the end of every completed friend load, after the one-shot OnFriendsLoaded
    /// callbacks; unlike those, it is never cleared here.
    /// </summary>
    public event Action OnFriendsUpdate;

    #endregion

    #region Private Events

    /// <summary>
    /// Callbacks waiting on the current friend load. SendFriendsLoadedEvent invokes them once and
    /// then sets the event to null, so each subscription lasts for a single load.
    /// </summary>
    private event Action OnFriendsLoaded;

    /// <summary>
    /// Tournament-top callbacks. Unlike the friend and leaderboard events, this one is not nulled
    /// after firing, only by Reset; the remove-then-add in GetTournamentTop keeps each handler
    /// registered once.
    /// </summary>
    private event Action OnTournamentTopLoaded;
    
    /// <summary>
    /// One-shot leaderboard callbacks, cleared by SendLeaderboardsLoadedEvent right after they are
    /// invoked.
    /// </summary>
    private event Action OnLeaderboardsLoaded;

    public event Action OnMapStateChanged;

    #endregion

    #region Dependences

    private IServiceExecutor _serviceExecutor
    {
        get { return this.Use<IServiceExecutor>(); }
    }

    private IPlayerModel _player
    {
        get { return this.Use<IDataCenter>().PlayerModel; }
    }

    #endregion


    

    /// <summary>
    /// Nothing in this class reads this flag; only Reset sets it back to false.
    /// </summary>
    public bool FBLoginInProgress { get; set; }

    public bool FriendsAreLoading
    {
        get { return _friendsAreLoading; }
    }

    #region User Profile

    /// <summary>
    /// Raw platform profiles collected from Game Center and Facebook during one load.
    /// ProcessLoadedFriends turns them into hybrid entries, and ClearFriends empties the list.
    /// </summary>
    private readonly List<IUserProfile> _loadedFriendsSocialProfiles = new List<IUserProfile>();

    /// <summary>
    /// Working set for a friend load, keyed by social link. It is filled from fake users, in-game
    /// friendship and platform profiles, then given hybrid ids, and finally copied into
    /// ISocialUser.Friends by OnPlayerInfoReceived.
    /// </summary>
    private readonly Dictionary<SocialLinkId, HybridUserProfile> _loadedFriendsHybridProfiles =
        new Dictionary<SocialLinkId, HybridUserProfile>();

    public string FakeFriendId
    {
        get { return "1000"; }
    }

    #endregion

    #region private fields

    /// <summary>
    /// The published result. It is assigned from _tempLeaderboards only after profiles are applied,
    /// so readers see either null or a finished set.
    /// </summary>
    private Leaderboards _leaderboards;
    private DLFTournamentLeaderboards _tournamentLeaderboards;
    private bool _leaderboardsLoading;
    private bool _tournamentLeaderboardsLoading;
    /// <summary>
    /// Built by LeaderboardServiceInfoReceived and completed by LeaderboardProfilesLoaded before it
    /// is published.
    /// </summary>
    private Leaderboards _tempLeaderboards;
    private bool _friendsAreLoading;
    private MapSocialState _mapState;

    /// <summary>
    /// An empty value stands for the local player's own map; the MapOwnerId getter then returns the
    /// configured user id.
    /// </summary>
    private UserId _mapOwnerId;
    /// <summary>
    /// The pending owner recorded by SetNewMapOwner; ApplyMapOwner commits it to MapOwnerId later.
    /// </summary>
    private UserId _newOwnerId;
    /// <summary>
    /// The navigation position saved when leaving the local map, so ReturnHome can restore it. A
    /// null archipelago or a missing island falls back to defaults.
    /// </summary>
    private string _preserveMyActiveArchipelago;
    private int? _preserveMyActiveIsland;

    /// <summary>
    /// Hand-off slots between queue steps: a service callback stores its response here, and the
    /// next task reads it.
    /// </summary>
    private ServiceExecutor.GetHybridUsersResponse _getHybridUsersResponse;
    private Dictionary<string, UserInfo> _playerInfoResponse;

    /// <summary>
    /// Holds the friendship-list binding created in OnContainerSet.
    /// </summary>
    public ModelBindingService.Binder _binder;

    #endregion

    #region Map and Social state

    public MapSocialState MapState
    {
        get { return _mapState; }
        // Every assignment raises OnMapStateChanged, even when the value has not changed.
        private set
        {
            DebugLogs.D.Log("Social", "SET MapState " + value);
            _mapState = value;
            if (OnMapStateChanged != null)
                OnMapStateChanged();
        }
    }

    public UserId MapOwnerId
    {
        get { return _mapOwnerId.IsEmpty ? Use<IConfig>().UserId : _mapOwnerId; }
        set
        {
            // An unchanged owner returns early, so MapState and its event are not raised again.
            if (_mapOwnerId == value)
            {
                return;
            }
            _mapOwnerId = value;
            if (Use<IConfig>().UserId == _mapOwnerId)
            {
                MapState = MapSocialState.LOCAL_MAP;
            }
            else
            {
                // An owner counts as a friend only if some entry in ISocialUser.Friends carries
                // that hybrid id. Before friends are loaded, any visit therefore reads as
                // STRANGER_MAP.
                MapState = CheckFriendByHybridId(_mapOwnerId) ? MapSocialState.FRIEND_MAP : MapSocialState.STRANGER_MAP;
            }
            
        }
    }

    public bool IsAtHome
    {
        get { return MapState == MapSocialState.LOCAL_MAP; }
    }

    public bool IsAtFriend
    {
        get { return MapState == MapSocialState.FRIEND_MAP; }
    }

    /// <summary>
    /// Prepares navigation for a map switch without changing MapOwnerId; ApplyMapOwner commits the
    /// switch afterwards. Passing the same id twice in a row is ignored.
    /// </summary>
    public void SetNewMapOwner(UserId newId)
    {
        if (newId == _newOwnerId)
        {
            return;
        }
        _newOwnerId = newId;
        var navigationService = Use<INavigationService>();
        // Leaving home saves the current archipelago and island first. Later hops between other
        // maps take the else branch, so they do not overwrite the saved home position.
        if (MapState == MapSocialState.LOCAL_MAP)
        {
            _preserveMyActiveArchipelago = Use<INavigationService>().CurrentArchipelago;
            _preserveMyActiveIsland = Use<INavigationService>().CurrentIslandId;
            navigationService.InitArchipelago("archipelago_1");
        }
        else
        {
            
            // Going back to the configured user restores the saved home position; any other owner
            // starts at the default archipelago.
            if (Use<IConfig>().UserId == newId)
            {
                ReturnHome(navigationService);
            }
            else
            {
                navigationService.InitArchipelago("archipelago_1");
            }
        }
    }

    /// <summary>
    /// Restores the saved home position with per-field fallbacks. For example, if the player left
    /// from island 3, the island becomes 3 again; if nothing was saved, the island becomes -1 and
    /// the default archipelago is loaded.
    /// </summary>
    private void ReturnHome(INavigationService navigation)
    {
        if (_preserveMyActiveArchipelago != null)
        {
            navigation.InitArchipelago(_preserveMyActiveArchipelago);
        }
        else
        {
            navigation.InitArchipelago("archipelago_1");
        }

        if (_preserveMyActiveIsland.HasValue)
        {
            navigation.CurrentIslandId = _preserveMyActiveIsland.Value;
        }
        else
        {
            navigation.CurrentIslandId = -1;
        }
    }
    
    /// <summary>
    /// The explicit id is used only when Locator.VisitUserHybridId is empty, the id is non-empty
    /// and the map is not already a friend's. Otherwise the id stored by SetNewMapOwner is applied.
    /// </summary>
    public void ApplyMapOwner(string mapOwnerId = null)
    {
        //if we open friend page on Metagame scene - set mapOwner
        if (Locator.VisitUserHybridId.IsEmpty && !string.IsNullOrEmpty(mapOwnerId) && !IsAtFriend)
        {
            MapOwnerId = new UserId(mapOwnerId);
        }
        else
        {
            MapOwnerId = _newOwnerId;
        }
    }

    #endregion

    #region Info

    public Leaderboards Leaderboards
    {
        get { return _leaderboards; }
    }

    public DLFTournamentLeaderboards TournamentLeaderboards
    {
        get { return _tournamentLeaderboards; }
    }

    public static SocialManager Instance { get; private set; }

    #endregion

    /// <summary>
    /// Sets the static Instance and binds the local guild friendship list. Any change to that list
    /// calls ClearFriends, which also asks ISocialUser to clear its friends, so the next GetFriends
    /// starts a fresh load.
    /// </summary>
    public override void OnContainerSet()
    {
        Instance = this;
        MapState = MapSocialState.LOCAL_MAP;
        _binder = new ModelBindingService.Binder(Use<IModelBindingService>());
        Use<IModelBindingService>().BindList<Friendship, UserId>(_binder, Use<IDataCenter>().Guild.Local.Friendship,
            p => p.Friends, DragonFriendsChanged);
    }

    private void DragonFriendsChanged(List<UserId> list)
    {
        ClearFriends();
    }
    
    /// <summary>
    /// Only one tournament request runs at a time. A call made during a request returns before
    /// subscribing, so its callback is dropped as well.
    /// </summary>
    public void GetTournamentTop(Action onLoaded, int playerBattlePoints)
    {
        if (_tournamentLeaderboardsLoading)
        {
            return;
        }
        _tournamentLeaderboardsLoading = true;
        OnTournamentTopLoaded -= onLoaded;
        OnTournamentTopLoaded += onLoaded;

        var data = new Dictionary<string, string>();
        data.Add("battle_points", playerBattlePoints.ToString());
        // The handler unsubscribes itself when the reply arrives, so each request holds exactly
        // one subscription.
        _serviceExecutor.OnTournamentTopReceived += TournamentTopServiceInfoReceived;
        _serviceExecutor.Execute(CustomService.TournamentTop, data);
    }

    /// <summary>
    /// If ISocialUser already has friends, calls back at once. Otherwise the callback is queued,
    /// and only the first caller starts GetFriendsProfiles; later callers wait on the same load.
    /// </summary>
    public void GetFriends(Action onFriendsLoaded)
    {
        DebugLogs.D.Log("Social", "Get friends");
        // A loaded but empty friend list counts as not loaded, so a player with no friends starts
        // a new load on every call.
        if (Use<ISocialUser>().Friends.Count > 0)
        {
            onFriendsLoaded();
            return;
        }

        SubscribeToFriendsLoadedEvent(onFriendsLoaded);
        if (_friendsAreLoading)
        {
            return;
        }
        DebugLogs.D.Log("Social", "LoadFriends");
        _friendsAreLoading = true;
        GetFriendsProfiles();
    }

    void ClearFriends()
    {
        Use<ISocialUser>().ClearFriends();
        _loadedFriendsHybridProfiles.Clear();
        _loadedFriendsSocialProfiles.Clear();
    }


    /// <summary>
    /// The cases are: already loading and not forced, just wait; loading and forced, drop the
    /// cached set and start loading again; idle with a cached set, call back at once; otherwise
    /// load. A forced reload always nulls _leaderboards first.
    /// </summary>
    public void GetLeaderboards(Action onLeaderboardsLoaded, bool forceReload = false)
    {
        DebugLogs.D.Log("Social", "Start loading leaderboards with force reaload: " + forceReload);
        if (_leaderboardsLoading)
        {
            SubscribeToLeaderboardsLoadedEvent(onLeaderboardsLoaded);
            if (forceReload)
            {
                _leaderboards = null;
                LoadLeaderboards(true);
            }
        }
        else
        {
            if (forceReload)
            {
                _leaderboards = null;
                SubscribeToLeaderboardsLoadedEvent(onLeaderboardsLoaded);
                LoadLeaderboards(true);
            }
            else
            {
                if (_leaderboards != null)
                {
                    onLeaderboardsLoaded();
                }
                else
                {
                    SubscribeToLeaderboardsLoadedEvent(onLeaderboardsLoaded);
                    LoadLeaderboards();
                }
            }
        }
    }

    public CurrencyVO Currency { get; private set; }
    public List<PricepointVO> Pricepoints { get; private set; }

    public void LoadCurrency(Action onCurrencyLoaded)
    {
        onCurrencyLoaded();
    }

    public void GetPricepoints(Action onPricepointsLoaded)
    {
        onPricepointsLoaded();
    }

    /// <summary>
    /// Removing before adding keeps a callback from being invoked twice when the same delegate
    /// subscribes again.
    /// </summary>
    void SubscribeToFriendsLoadedEvent(Action onFriendsLoaded)
    {
        OnFriendsLoaded -= onFriendsLoaded;
        OnFriendsLoaded += onFriendsLoaded;
    }

    void SubscribeToLeaderboardsLoadedEvent(Action onLeaderboardsLoaded)
    {
        OnLeaderboardsLoaded -= onLeaderboardsLoaded;
        OnLeaderboardsLoaded += onLeaderboardsLoaded;
    }

    /// <summary>
    /// A withdrawn callback is not invoked when the pending load finishes.
    /// </summary>
    public void UnsubscribeFromLeaderboardsLoadedEvent(Action onLeaderboardsLoaded)
    {
        OnLeaderboardsLoaded -= onLeaderboardsLoaded;
    }


    /// <summary>
    /// Asks the service for hybrid ids of platform friends that have none yet, grouped by network
    /// code. For example, two FB friends and one GC friend without ids become a map from each
    /// network's code to its list of ids. Local-network entries and entries that already have an id
    /// are left out.
    /// </summary>
    void GetHybridUsers(Action callback)
    {
        DebugLogs.D.Log("Social", "GetHybridUsers " + _loadedFriendsHybridProfiles.Count);
        var builder = _loadedFriendsHybridProfiles.Values.Where(p => !p.SocialNetwork.IsLocal && p.HybridId.IsEmpty).GroupBy(p => p.SocialNetwork.Code, p => p.id).ToDictionary(p => p.Key, p => p.ToList());
        // Declared as null first so the lambda can refer to itself and unsubscribe after the first
        // response; later responses then no longer reach this load's callback.
        Action<ServiceExecutor.GetHybridUsersResponse> onHybridIdRecieved = null;
        onHybridIdRecieved = response =>
        {
            _serviceExecutor.OnHybridIdReceived -= onHybridIdRecieved;
            _getHybridUsersResponse = response;

            callback();
        };
        _serviceExecutor.OnHybridIdReceived += onHybridIdRecieved;
        _serviceExecutor.Execute(CustomService.GetHybridUsers, builder);
    }

    string RemoveComma(string json)
    {
        if (json == null)
        {
            throw new ArgumentNullException("json");
        }
        var massStop = json.IndexOf(']') - 1;
        if (json[massStop] == ',')
            json = json.Remove(massStop, 1);

        return json;
    }

    /// <summary>
    /// Copies the returned hybrid ids onto matching entries, one network at a time. Ids whose keys
    /// are not in the working set are ignored, and a null response throws ArgumentNullException.
    /// </summary>
    void ParseHybridIdRecieved(ServiceExecutor.GetHybridUsersResponse data)
    {
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }
        foreach (var profileResp in data.GC)
        {
            if (_loadedFriendsHybridProfiles.ContainsKey(profileResp.Key))
            {
                _loadedFriendsHybridProfiles[profileResp.Key].HybridId = profileResp.Value;
            }
        }

        foreach (var profileResp in data.GGS)
        {
            if (_loadedFriendsHybridProfiles.ContainsKey(profileResp.Key))
                _loadedFriendsHybridProfiles[profileResp.Key].HybridId = profileResp.Value;
        }

        // For Facebook results, another entry that already holds the same hybrid id, such as an
        // in-game friend, is removed before the id is assigned, so one player is not listed twice.
        // Only the first such match is removed.
        foreach (var profileResp in data.FB)
        {
            var hybridId = profileResp.Value;
            if (_loadedFriendsHybridProfiles.ContainsKey(profileResp.Key))
            {
                if (_loadedFriendsHybridProfiles.ContainsKey(profileResp.Key))
                {
                    var equlHybridIds = SocialLinkId.Empty;
                    foreach (var p in _loadedFriendsHybridProfiles)
                    {
                        if (!string.IsNullOrEmpty(p.Value.HybridId.HybridId) &&
                            p.Value.HybridId == hybridId &&
                            p.Key != profileResp.Key)
                        {
                            equlHybridIds = p.Key;
                            break;
                        }
                    }

                    if (!equlHybridIds.IsEmpty)
                    {
                        _loadedFriendsHybridProfiles.Remove(equlHybridIds);
                    }
                    _loadedFriendsHybridProfiles[profileResp.Key].HybridId = hybridId;
                }
                _loadedFriendsHybridProfiles[profileResp.Key].HybridId = profileResp.Value;
            }
        }
    }

    /// <summary>
    /// Requests player info for every entry that has a hybrid id, including in-game friends and
    /// fake users. The payload holds the id list in users, with links set to true and version set
    /// to 1.
    /// </summary>
    void GetFriendsPlayerInfo(Action callback)
    {
        var hybrids = _loadedFriendsHybridProfiles.Values.Select(p => p.HybridId).Where(p => !p.IsEmpty).ToList();
        var data = new Dictionary<string, object>
        {
            {"users", hybrids},
            {"links", true},
            {"version", 1}
        };

        DebugLogs.D.Log("Social",JsonUtils.Serialize(data, Formatting.None) );

        Action<Dictionary<string, UserInfo>> onPlayerInfoReceived = null;
        onPlayerInfoReceived = response =>
        {
            _serviceExecutor.OnPlayerInfoReceived -= onPlayerInfoReceived;
            _playerInfoResponse = response;

            callback();
        };
        _serviceExecutor.OnPlayerInfoReceived += onPlayerInfoReceived;

        _serviceExecutor.Execute(CustomService.PlayerInfo, data);
    }

    /// <summary>
    /// Leaderboards need the friends' hybrid ids, so the friend load runs first, with
    /// GetLeaderboardServiceInfo as its callback. forceReload is only written to the log here.
    /// </summary>
    void LoadLeaderboards(bool forceReload = false)
    {
        _leaderboardsLoading = true;
        DebugLogs.D.Log("Social", "LoadLeaderboards. forceReload : " + forceReload);
        GetFriends(GetLeaderboardServiceInfo);
    }
    
    /// <summary>
    /// Rebuilds the working set from scratch each time, so entries from an earlier load cannot
    /// carry over.
    /// </summary>
    void GetFriendsProfiles()
    {
        ClearFriends();

        // Fake
        if (Use<IFakeUserContainer>().IsEnabled)
        {
            foreach (var friendId in Use<IFakeUserContainer>().Friends)
            {
                var socialId = new SocialLinkId(friendId, SocialNetwork.DW);
                var fakeUser =
                    new HybridUserProfile(new LoadedFriendsProfile(socialId, "Fake " + friendId.Substring(0, 3),
                        string.Empty, false)
                    {PhotoUrl = "http://i.imgur.com/8DXbvzW.png"});
                fakeUser.HybridId = new UserId(friendId);
                _loadedFriendsHybridProfiles.Add(socialId, fakeUser);
            }
        }

        // Friends from Dragons World
        if (Use<ISocialUser>().AuthenticatedInDragonsWorld)
        {
            foreach (var userId in Use<IDataCenter>().Guild.Local.Friendship.Friends)
            {
                var link=new SocialLinkId(userId.HybridId, SocialNetwork.DW);
                var info=new LoadedFriendsProfile(link, null, null, true);
                var profile = new HybridUserProfile(info);
                profile.HybridId = userId;
                _loadedFriendsHybridProfiles.Add(new SocialLinkId(userId.HybridId, profile.SocialNetwork), profile);
            }
        }

        // Steps run in order, and the first is a WhenAll that waits for both platform fetches.
        // Each step moves on by calling task.Continue. If a step's callback never arrives, the
        // load stays unfinished, because _friendsAreLoading is cleared only by the final step or
        // by Reset.
        var queue = new TaskQueue();
        queue.AddTasks(
            new WhenAll(
                new AsyncTask(task =>
                {
                    DebugLogs.D.Log("Social", "Trying to load GC friends: " + Use<ISocialUser>().AuthenticatedInGameCenter);
                    // An unauthenticated platform still continues, so the WhenAll finishes with
                    // whichever platforms are available.
                    if (Use<ISocialUser>().AuthenticatedInGameCenter)
                    {
                        DebugLogs.D.Log("Social", "Loading GC friends");
                        Use<ISocialUser>().GetGameCenterFriends(gameCenterFriends =>
                        {
                            DebugLogs.D.Log("Social", "GC Friends loaded" + gameCenterFriends.Count);
                            MergeFriendsProfiles(gameCenterFriends);
                            task.Continue();
                        });
                    }
                    else
                    {
                        task.Continue();
                    }
                }),
                new AsyncTask(task =>
                {
                    DebugLogs.D.Log("Social", "Trying to load FB friends: " + Use<ISocialUser>().AuthenticatedInFacebook);
                    if (Use<ISocialUser>().AuthenticatedInFacebook)
                    {
                        DebugLogs.D.Log("Social", "Loading FB friends");
                        Use<ISocialUser>().GetFacebookFriends(facebookFriends =>
                        {
                            DebugLogs.D.Log("Social", "FB friends loaded" + facebookFriends.Count);
                            MergeFriendsProfiles(facebookFriends);
                            task.Continue();
                        });
                    }
                    else
                    {
                        task.Continue();
                    }
                })),
            new AsyncTask(
                task =>
                {
                    // Runs after both fetches complete, so the profiles from both platforms are
                    // already in _loadedFriendsSocialProfiles.
                    ProcessLoadedFriends(_loadedFriendsSocialProfiles);
                    task.Continue();
                }),
            new AsyncTask(task =>
            {
                GetHybridUsers(() =>
                {
                    task.Continue();
                });
            }),
            new AsyncTask(
                task =>
                {
                    // Reads the response that GetHybridUsers stored in the previous step.
                    ParseHybridIdRecieved(_getHybridUsersResponse);
                    task.Continue();
                })
            , new AsyncTask(task =>
            {
                GetFriendsPlayerInfo(() =>
                {
                    task.Continue();
                });
            }), new AsyncTask(task =>
            {
                // Reads the response that GetFriendsPlayerInfo stored in the previous step.
                OnPlayerInfoReceived(_playerInfoResponse);
                task.Continue();
            }), new AsyncTask(task =>
            {
                // Duplicates are removed before the callbacks run, so listeners see the final
                // friend list.
                CollapseDuplicates();
                SendFriendsLoadedEvent();
                DebugLogs.D.Log("Social", "Finished creating friends info");
                task.Continue();
            }));
        queue.Start();

    }

    /// <summary>
    /// Among playing friends who share a hybrid id, keeps one entry and removes the rest from
    /// ISocialUser.Friends. A Facebook entry comes first, then entries from non-local networks, and
    /// ties keep their original order because the ordering is stable. The groups are built with
    /// ToDictionary first, so removals do not change a collection while it is being enumerated.
    /// </summary>
    private void CollapseDuplicates()
    {
        var duplicateHybridIds = Use<ISocialUser>().Friends.Values.Where(p => p.IsPlayingGame && !p.UserId.IsEmpty).GroupBy(p => p.UserId).Where(
            p => p.Count() > 1).ToDictionary(p => p.Key, p => p.ToList());

        foreach (var ids in duplicateHybridIds)
        {
            var rest = ids.Value.OrderByDescending(p => p.SocialNetwork == SocialNetwork.FB).ThenByDescending(p => !p.SocialNetwork.IsLocal).ToList();
            for (int i = 1; i < rest.Count; i++)
            {
                Use<ISocialUser>().Friends.Remove(rest[i].SocialLinkId);
            }
        }
    }

    public bool CheckFriendBySocialId(SocialLinkId socialLinkId)
    {
        DebugLogs.D.Log("Social", "Check that user with socialid " + socialLinkId + " our friend");
        if(socialLinkId.IsEmpty || !Use<ISocialUser>().Friends.ContainsKey(socialLinkId))
        {
            DebugLogs.D.Log("Social", "He not our friend");
            return false;
        }

        DebugLogs.D.Log("Social", "I'ts true he friend");
        return true;
    }

    /// <summary>
    /// Scans every friend's hybrid id in turn; an empty id always returns false.
    /// </summary>
    public bool CheckFriendByHybridId(UserId hybridId)
    {
        DebugLogs.D.Log("Social", "Check that user with hybrid " + hybridId + " our friend");
        if (hybridId.IsEmpty || Use<ISocialUser>().Friends.Values.All(info => info.UserId != hybridId))
        {
            DebugLogs.D.Log("Social", "He not our friend");
            return false;
        }

        DebugLogs.D.Log("Social", "I'ts true he friend");
        return true;
    }

    void MergeFriendsProfiles(List<IUserProfile> friendList)
    {

        DebugLogs.D.Log("Social", "Merging Profiles:+" + friendList.Count);
        _loadedFriendsSocialProfiles.AddRange(friendList);
    }

    /// <summary>
    /// The cast requires every platform profile to be a LoadedFriendsProfile. Profiles with an
    /// empty id, or whose link is already present (for example from a fake user or an in-game
    /// friend), are skipped, so earlier sources keep their entries.
    /// </summary>
    void ProcessLoadedFriends(List<IUserProfile> mixedSocialsFriendList)
    {

        DebugLogs.D.Log("Social", "ProcessLoadedFriends");

        foreach (IUserProfile item in mixedSocialsFriendList)
        {
            var info = (LoadedFriendsProfile)item;
            var socialLink = new SocialLinkId(info.id, info.SocialType);
            if (!string.IsNullOrEmpty(item.id) && !_loadedFriendsHybridProfiles.ContainsKey(socialLink))
            {
                _loadedFriendsHybridProfiles.Add(socialLink, new HybridUserProfile(info));
            }
        }
    }

    /// <summary>
    /// Sends the hybrid id of every friend that has one, together with a fixed list of network
    /// codes. It runs only as the callback of a finished friend load.
    /// </summary>
    private void GetLeaderboardServiceInfo()
    {
        var friendsStr = new List<string>();
        foreach (UserInfo friend in Use<ISocialUser>().Friends.Values)
        {
            if (!friend.UserId.IsEmpty)
            {
                friendsStr.Add(friend.UserId.HybridId);
            }
        }

        var data = new Dictionary<string, object>
        {
            {"networks", new List<string>{"GC", "FB", "GGS"}},
            {"friends", friendsStr}
        };

        DebugLogs.D.Log("Social", "GetLeaderboardServiceInfo " + JsonUtils.Serialize(data, Formatting.None).TruncateLog());

        // LeaderboardServiceInfoReceived unsubscribes itself when the reply arrives.
        _serviceExecutor.OnLeaderboardsReceived += LeaderboardServiceInfoReceived;
        _serviceExecutor.Execute(CustomService.Leaderboard, data);
    }

    /// <summary>
    /// Creates or updates one ISocialUser.Friends entry per working-set profile, keyed by the same
    /// social link. Basic fields come from the profile. IsPlayingGame starts true only for
    /// local-network entries and becomes true when the service returned info for that hybrid id.
    /// </summary>
    private void OnPlayerInfoReceived(Dictionary<string, UserInfo> userInfos)
    {
        DebugLogs.D.Log("Social", "Recived friends info");
        foreach (var key in _loadedFriendsHybridProfiles.Keys)
        {
            var profile = _loadedFriendsHybridProfiles[key];

            if (!Use<ISocialUser>().Friends.ContainsKey(key))
                Use<ISocialUser>().Friends[key] = new UserInfo();

            var info = Use<ISocialUser>().Friends[key];

            info.SocialLinkId = new SocialLinkId(profile.id, profile.SocialNetwork);
            info.SocialNetwork = profile.SocialNetwork;
            info.UserName = profile.userName;
            info.UserId = profile.HybridId;
            info.PhotoUrl = profile.PhotoUrl;
            info.IsPlayingGame = profile.SocialNetwork.IsLocal;

            DebugLogs.D.Log("Social",
                string.Format("We know friend id {0}, name {1}, hybrid_id {2}, social_type {3}", info.SocialLinkId, info.UserName, info.UserId, info.SocialNetwork));

            // Entries without a hybrid id keep only their platform data.
            if(info.UserId.IsEmpty) continue;

            // The local player is excluded, so their own stats are never copied onto a friend
            // entry. The service's photo and name replace the platform ones only when they are
            // non-empty.
            if (userInfos.ContainsKey(info.UserId.HybridId) && info.UserId != Use<IConfig>().UserId)
            {
                var user = userInfos[info.UserId.HybridId];
                info.Level = user.Level;
                info.DragonCount = user.DragonCount;
                info.Experience = user.Experience;
                info.TokenCount = user.TokenCount;
                info.BattlePoints = user.BattlePoints;
                info.TournamentId = user.TournamentId;
                info.IsPlayingGame = true;
                info.GuildMemberInfo = user.GuildMemberInfo;
                info.GuildInfo = user.GuildInfo;
                info.Links = user.Links;
                if (!string.IsNullOrEmpty(user.PhotoUrl))
                    info.PhotoUrl = user.PhotoUrl;
                if(!string.IsNullOrEmpty(user.UserName))
                    info.UserName = user.UserName;
            }
        }
    }

    /// <summary>
    /// Names arrive as Base64-encoded UTF-8. Each one is decoded and stripped of surrogate
    /// characters, an empty name becomes the localized player string, and malformed Base64 makes
    /// Convert.FromBase64String throw.
    /// </summary>
    private void TournamentTopServiceInfoReceived(AJSValue jsValue)
    {
        _serviceExecutor.OnTournamentTopReceived -= TournamentTopServiceInfoReceived;
        _tournamentLeaderboards = JsonUtils.Deserialize<DLFTournamentLeaderboards>(jsValue);
        foreach (var user in _tournamentLeaderboards.Top)
        {
            if (!string.IsNullOrEmpty(user.name))
            {
                byte[] encodedBytes = Convert.FromBase64String(user.name);
                user.name = SocialFriendNameValidator.RemoveSurrogateSymbols(Encoding.UTF8.GetString(encodedBytes));
            }
            else
            {
                user.name = Locale.Instance.GetString("player");
            }
        }
        // Optional map of hybrid ids keyed by social id; when the reply lacks it, Hybrid is left
        // as the deserializer set it.
        if (jsValue.HasProperty("hybrid"))
        {
            _tournamentLeaderboards.Hybrid = new Dictionary<string, DLFTournamentTopUserHybridId>();
            foreach (var socialId in jsValue["hybrid"].GetPropertyNames())
            {
                DLFTournamentTopUserHybridId hybridIds =
                    JsonUtils.Deserialize<DLFTournamentTopUserHybridId>(jsValue["hybrid"][socialId]);
                _tournamentLeaderboards.Hybrid.Add(socialId, hybridIds);
            }
        }
        
        // The loading flag is cleared only after the callbacks run, so a callback that calls
        // GetTournamentTop again is ignored.
        if (OnTournamentTopLoaded != null)
        {
            OnTournamentTopLoaded();
        }
        _tournamentLeaderboardsLoading = false;
    }

    /// <summary>
    /// Builds the global lists only for sections present in the reply, so a missing top or section
    /// leaves that list null. The two friend lists are always built.
    /// </summary>
    private void LeaderboardServiceInfoReceived(AJSValue jsValue)
    {
        DebugLogs.D.Log("Social", "LeaderboardServiceInfoReceived");
        _serviceExecutor.OnLeaderboardsReceived -= LeaderboardServiceInfoReceived;
        _tempLeaderboards = new Leaderboards();

        if (jsValue.HasProperty("top"))
        {
            if (jsValue["top"].HasProperty("exp"))
            {
                _tempLeaderboards.GlobalExpLeaderboard = ParseLeaderboard(jsValue["top"]["exp"].ToList());
                if (jsValue.HasProperty("hybrid"))
                {
                    SetUpRealIds(_tempLeaderboards.GlobalExpLeaderboard, jsValue["hybrid"]);
                }
                ProcessLeaderboard(_tempLeaderboards.GlobalExpLeaderboard,
                    GetLeadersComparator(LeadersCompareType.EXPERIENCE));
            }

            if (jsValue["top"].HasProperty("tokens"))
            {
                _tempLeaderboards.GlobalDragonsLeaderboard = ParseLeaderboard(jsValue["top"]["tokens"].ToList());
                if (jsValue.HasProperty("hybrid"))
                {
                    SetUpRealIds(_tempLeaderboards.GlobalDragonsLeaderboard, jsValue["hybrid"]);
                }
                ProcessLeaderboard(_tempLeaderboards.GlobalDragonsLeaderboard,
                    GetLeadersComparator(LeadersCompareType.TOKEN_COUNT));
            }
        }
        // playingFriends is a lazy query that is enumerated separately for each list. The two
        // friend boards are therefore separate List instances holding the same UserInfo objects.
        IEnumerable<UserInfo> playingFriends =
            Use<ISocialUser>().Friends.Values.Where(_info => _info.IsPlayingGame);
        _tempLeaderboards.FriendsExpLeaderboard = new List<UserInfo>(playingFriends);
        // The negated CompareTo sorts from highest to lowest, the same order that
        // GetLeadersComparator produces.
        ProcessLeaderboard(_tempLeaderboards.FriendsExpLeaderboard,
            (first, second) => -first.Experience.CompareTo(second.Experience));

        _tempLeaderboards.FriendsDragonsLeaderboard = new List<UserInfo>(playingFriends);
        ProcessLeaderboard(_tempLeaderboards.FriendsDragonsLeaderboard,
            (first, second) => -first.TokenCount.CompareTo(second.TokenCount));

        GetLeaderboardProfiles();
    }

    /// <summary>
    /// When the hybrid map has an entry for a user, a GC id takes priority over an FB id for the
    /// user's social link and network. Users with neither id keep the link they already had.
    /// </summary>
    private void SetUpRealIds(List<UserInfo> users, AJSValue ids)
    {
        foreach (var user in users)
        {
            if (ids.HasProperty(user.UserId.HybridId))
            {
                if (ids[user.UserId.HybridId].HasProperty("GC"))
                {
                    user.SocialLinkId = new SocialLinkId(ids[user.UserId.HybridId]["GC"].AsString,
                        SocialNetwork.GC);
                    user.SocialNetwork = SocialNetwork.GC;
                }
                else if(ids[user.UserId.HybridId].HasProperty("FB"))
                {
                    user.SocialLinkId = new SocialLinkId(ids[user.UserId.HybridId]["FB"].AsString,
                        SocialNetwork.FB);
                    user.SocialNetwork = SocialNetwork.FB;
                }
            }
        }
    }

    /// <summary>
    /// Returns without publishing when no temporary set exists. It passes no profiles, so
    /// LeaderboardProfilesLoaded only sets the local player's name on their own entries.
    /// </summary>
    private void GetLeaderboardProfiles()
    {
        DebugLogs.D.Log("Social", "GetLeaderboardProfiles");
        if (_tempLeaderboards == null)
        {
            return;
        }

        LeaderboardProfilesLoaded(new IUserProfile[0]);

    }

    /// <summary>
    /// Enumerating Leaderboards yields its lists, so every board is visited. Null boards and
    /// entries without a social link are left as the service sent them.
    /// </summary>
    private void LeaderboardProfilesLoaded(IUserProfile[] userProfiles)
    {
        DebugLogs.D.Log("Social", "LeaderboardProfilesLoaded");
        var profilesDict = new Dictionary<SocialLinkId, IUserProfile>();
        foreach (IUserProfile profile in userProfiles)
        {
            profilesDict.Add(new SocialLinkId(profile.id, null), profile);
        }

        foreach (List<UserInfo> leaderboard in _tempLeaderboards)
        {
            if(leaderboard==null){continue;}
            foreach (UserInfo userInfo in leaderboard)
            {
                if(userInfo.SocialLinkId.IsEmpty) continue;

                var profile = profilesDict.ContainsKey(userInfo.SocialLinkId)
                    ? profilesDict[userInfo.SocialLinkId]
                    : null;
                var data = profile as LoadedFriendsProfile;


                // The player's own entry takes the local player name when it appears under a
                // network the player is signed into.
                if (userInfo.UserId == Use<IConfig>().UserId &&
                    ((userInfo.SocialNetwork == SocialNetwork.GC && Use<ISocialUser>().AuthenticatedInGameCenter) ||
                     (userInfo.SocialNetwork == SocialNetwork.FB && Use<ISocialUser>().AuthenticatedInFacebook)))
                {
                    userInfo.UserName = Use<IDataCenter>().PlayerModel.Name;
                    if (data != null)
                    {
                        userInfo.PhotoUrl = data.PhotoUrl;
                        userInfo.SocialNetwork = data.SocialType;
                    }
                    continue;
                }

                // Other users gain a name only if they had none, while their photo and network are
                // overwritten from the matching profile.
                if (!userInfo.SocialLinkId.IsEmpty && profile != null)
                {
                    if (string.IsNullOrEmpty(userInfo.UserName))
                    {
                        userInfo.UserName = profile.userName;
                    }
                    if (data != null)
                    {
                        userInfo.PhotoUrl = data.PhotoUrl;
                        userInfo.SocialNetwork = data.SocialType;
                    }
                }
            }
        }
        // Published only after every list is finished; then the waiting callbacks fire and the
        // loading flag is cleared.
        _leaderboards = _tempLeaderboards;

        SendLeaderboardsLoadedEvent();
    }

    /// <summary>
    /// Reads each entry's social_id as a UserId and asks the info loading service for the matching
    /// UserInfo objects, taken from its cache or downloaded.
    /// </summary>
    private List<UserInfo> ParseLeaderboard(IEnumerable<AJSValue> jsonArray)
    {
        var userIds = (jsonArray.Select(p => ModelParser.ParseValue<UserId>(p["social_id"]))).ToList();

        var result = Use<IInfoLoadingService>().GetUsersFromCacheOrDownload(userIds);

        return result;
    }

    /// <summary>
    /// The flag is cleared before the callbacks run, so a callback can start another load. The
    /// one-shot callbacks are dropped afterwards, while OnFriendsUpdate fires on every load.
    /// </summary>
    private void SendFriendsLoadedEvent()
    {
        _friendsAreLoading = false;
        if (OnFriendsLoaded != null)
            OnFriendsLoaded();
        OnFriendsLoaded = null;

        if (OnFriendsUpdate != null)
            OnFriendsUpdate();
    }

    private void SendLeaderboardsLoadedEvent()
    {
        _leaderboardsLoading = false;
        if (OnLeaderboardsLoaded != null)
        {
            OnLeaderboardsLoaded();    
        }
        OnLeaderboardsLoaded = null;
    }
    
    /// <summary>
    /// Overwrites an entry in place with the local player's current stats. The token count uses
    /// active tokens with the true flag, and the network always comes out as GGS through
    /// GetSocialPlatform.
    /// </summary>
    private void SetPlayerUserInfo(ref UserInfo userInfo)
    {
        userInfo.Experience = _player.TotalExp;
        userInfo.DragonCount = _player.DragonCount;
        userInfo.Level = _player.Level;
        userInfo.UserName = Use<IDataCenter>().PlayerModel.Name;
        userInfo.SocialNetwork = GetSocialPlatform();
        userInfo.SocialLinkId = Use<ISocialUser>().SocialLinkId;
        userInfo.UserId = Use<IConfig>().UserId;
        userInfo.TokenCount = Use<IDataCenter>().Tokens.GetActiveTokensCount(true);
    }

    SocialNetwork GetSocialPlatform()
    {
        return SocialNetwork.GGS;
    }

    /// <summary>
    /// Both comparators compare the second item to the first, which gives descending order; for
    /// example, token counts 5, 12 and 8 sort as 12, 8, 5. Any other compare type throws
    /// NotImplementedException.
    /// </summary>
    private Comparison<UserInfo> GetLeadersComparator(LeadersCompareType compareType)
    {
        if (compareType == LeadersCompareType.TOKEN_COUNT)
        {
            return (item1, item2) => item2.TokenCount.CompareTo(item1.TokenCount);
        }

        if (compareType == LeadersCompareType.EXPERIENCE)
        {
            return (item1, item2) => item2.Experience.CompareTo(item1.Experience);
        }

        throw new NotImplementedException("Compare user info by " + compareType + " not implemented yet");
    }

    public void UpdateLeaderboard(List<UserInfo> leaderboard, LeadersCompareType compareType)
    {
        ProcessLeaderboard(leaderboard, GetLeadersComparator(compareType));
    }

    /// <summary>
    /// Reapplies the local player's current stats to all four published boards and sorts them
    /// again. It requires a loaded Leaderboards with all four lists set.
    /// </summary>
    public void UpdateSelfInfo()
    {
        ProcessLeaderboard(_leaderboards.FriendsDragonsLeaderboard, GetLeadersComparator(LeadersCompareType.TOKEN_COUNT));
        ProcessLeaderboard(_leaderboards.FriendsExpLeaderboard, GetLeadersComparator(LeadersCompareType.EXPERIENCE));
        ProcessLeaderboard(_leaderboards.GlobalDragonsLeaderboard, GetLeadersComparator(LeadersCompareType.TOKEN_COUNT));
        ProcessLeaderboard(_leaderboards.GlobalExpLeaderboard, GetLeadersComparator(LeadersCompareType.EXPERIENCE));
    }

    /// <summary>
    /// Finds the local player by configured id, refreshes that entry or appends a new one, sorts,
    /// and keeps the first 100. For example, 150 entries plus a new player entry make 151; after
    /// sorting, RemoveRange(100, 51) leaves 100, so a player ranked below 100 falls off.
    /// </summary>
    void ProcessLeaderboard(List<UserInfo> leaderboard, Comparison<UserInfo> sortComparer)
    {
        UserInfo playerUser = leaderboard.Find((info) => info.UserId == Use<IConfig>().UserId);
        if (playerUser != null)
        {
            SetPlayerUserInfo (ref playerUser);
        }
        else
        {
            playerUser = new UserInfo();
            SetPlayerUserInfo (ref playerUser);
            leaderboard.Add(playerUser);
        }

        leaderboard.Sort(sortComparer);

        if (leaderboard.Count > 100)
        {
            leaderboard.RemoveRange(100, leaderboard.Count - 100);
        }
    }

    /// <summary>
    /// Recounted from ISocialUser.Friends on every read.
    /// </summary>
    public int PlayingFriendsCount
    {
        get { return Use<ISocialUser>().Friends.Values.Count(p => p.IsPlayingGame); }
    }

    #region IResettable methods

    /// <summary>
    /// Writes the field directly, so OnMapStateChanged does not fire. The map owner ids and the
    /// saved navigation position are left unchanged.
    /// </summary>
    public void Reset()
    {
        _mapState = MapSocialState.LOCAL_MAP;
        FBLoginInProgress = false;
        ClearFriends();
        _friendsAreLoading = false;
        _leaderboards = null;
        _tournamentLeaderboards = null;
        _leaderboardsLoading = false;
        OnLeaderboardsLoaded = null;
        OnFriendsLoaded = null;
        OnTournamentTopLoaded = null;
        _tournamentLeaderboardsLoading = false;
    }

    #endregion

}
