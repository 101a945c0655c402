/*
 * Loads and sorts the members of a guild for display. Setting GuildInfo, or calling Update,
 * releases all bindings and picks a path. The player's own guild is read live from CurrentGuild
 * and re-requested whenever its member dictionary changes. Any other guild goes through the
 * cache-or-download service, which waits on its Loaded flag. RequestData then fetches each
 * member's UserInfo and watches Loaded flags until IsReady holds, at which point Data yields rows
 * ordered by role, level and tokens.
 */
using Guilds.Models;
using System.Collections.Generic;
using Guilds.Parsing;
using System.Linq;
public class GuildMembersListViewModel : ViewModelBase {

    IGuildInfo _guildInfo;

    public GuildMembersListViewModel(IServiceContainer container, IViewModelFactory factory) 
        : base(container,factory) { }

	public void Update() {
        // Re-assigning the same value reruns OnGuildChanged, which rebuilds bindings and reloads
        // the data.
        GuildInfo = _guildInfo;
    }

	public IGuildInfo GuildInfo {
		get { return _guildInfo; }
		set { 
            _guildInfo = value;
            OnGuildChanged();
		}
	}

    Guild CurrentGuild {
        get { return Use<IDataCenter>().Guild.CurrentGuild; }
    }

    void OnGuildChanged() {
        Clear();
        if (_guildInfo != null) {
            if(IsSelfGuild()) {
                // Any add, remove or change in the member dictionary reloads the list.
                Binder.BindDictionary<Guild, UserId, GuildMember>(CurrentGuild, g => g.GuildMembers, (e, k, i) => {
                    RequestData();
                });
                // From here on, the live CurrentGuild stands in for the info passed in, so IsReady
                // and Data read the current guild.
                _guildInfo = CurrentGuild;
                RequestData();
            }
            else {
                _guildInfo = Use<IInfoLoadingService>().GetGuildFromCacheOrDownload(_guildInfo.GuildId);
                if (!_guildInfo.Loaded) {
                    Binder.BindProperty(_guildInfo, i=>i.Loaded, GuildInfoLoaded);
                    // Raised while not loaded, so the view shows its loading state.
                    PropertyChanged(() => IsReady);
                }
                else
                    RequestData();
            }
        }
    }


    void GuildInfoLoaded(bool oldVal, bool newVal) {
        if (!newVal)
            return;
        RequestData();
    }

    List<UserInfo> _guildMembers = new System.Collections.Generic.List<UserInfo>();
    void RequestData() {
        // Ids come from the dictionary keys for the player's guild, and from the Members list
        // otherwise.
        List<UserId> toLoad = IsSelfGuild() ? CurrentGuild.GuildMembers.Select(p => p.Key).ToList() : _guildInfo.Members.ToList();
        _guildMembers = Use<IInfoLoadingService>().GetUsersFromCacheOrDownload(toLoad);
        // If every user came from the cache, notify now; otherwise wait for each Loaded flag.
        if (IsReady)
            PropertyChanged(() => IsReady);
        else {
            foreach (UserInfo gm in _guildMembers) {
                Binder.BindProperty(gm, m => m.Loaded, (o, n) => { CheckIsReady(); });
            }
        }
    }

    void CheckIsReady() {
        if (!IsReady)
            return;
        // Once all users are loaded, their Loaded bindings are released so that later changes
        // cause no further notices.
        _guildMembers.ForEach(mem => Binder.Release<UserInfo, bool>(mem, m => m.Loaded));
        PropertyChanged(() => IsReady);
    }



	public bool IsReady {
		// All returns true for an empty list, so a loaded guild with no members counts as ready.
		get { return _guildInfo != null && _guildInfo.Loaded && _guildMembers.All(m => m.Loaded); }
	}

	public List<MemberData> Data {
		get  
        {
            if (!IsReady)
                return new List<MemberData>();
            List<MemberData> toReturn = _guildMembers.Select(u => new MemberData(u,0,null)).ToList();
            if (IsSelfGuild()) {
                // Only the player's guild has GuildMember records; a missing id leaves the record
                // null.
                toReturn.ForEach(md => md.GuildMember = CurrentGuild.GuildMembers.ContainsKey(md.UserInfo.UserId) ? CurrentGuild.GuildMembers[md.UserInfo.UserId] : null);
            }
            // Sorting is descending, so for two members of the same role with levels 12 and 10,
            // the level 12 member gets Order 1 and the other gets Order 2.
            List<MemberData> result = toReturn.OrderByDescending(p => p.Role).ThenByDescending(p => p.UserInfo.Level).ThenByDescending(p => p.UserInfo.TokenCount).ToList();
             for (int i = 0; i < result.Count; ++i)
                 result[i].Order = i + 1;
             return result;
		}
	}

	bool IsSelfGuild() {
		// _guildInfo must be non-null here.
		return Use<IDataCenter>().Guild.CurrentGuild!=null && Use<IDataCenter>().Guild.CurrentGuild.GuildId.Value == _guildInfo.GuildId.Value;
	}

	public GuildMemberViewModel CreateElementViewModel(MemberData item) {
		GuildMemberViewModel vm = CreateChildViewModel<GuildMemberViewModel>();
		// Registers this list as the row's parent so the row can find it and call Update.
		vm.AddParent(this);
		return vm;
	}

    void Clear() {
        // Releasing everything keeps repeated Update calls from stacking duplicate dictionary and
        // Loaded bindings.
        Binder.Release();
    }

    protected override void OnDispose() {
        Binder.Release();
        base.OnDispose();
    }
}
