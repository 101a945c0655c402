/*
 * Presents one guild's info to a guild dialog and drives the dialog's two buttons. The guild is
 * held in GuildInfo, which the constructor sets to the player's current guild. Setting it rebinds
 * change listeners through GuildChanged and then raises notifications for every derived display
 * property through Invalidate. The display getters return empty values until IsReady is true. The
 * left button edits the player's own guild, or joins or requests entry to another guild depending
 * on its type. The right button leaves or destroys the own guild, or switches the parent dialog to
 * Join content for another guild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models.Services;

public class GuildInfoViewModel : ViewModelBase, IEmblemHolder
{
    /// <summary>
    /// Backing field for GuildInfo, written by its setter and by GuildChanged.
    /// </summary>
    private Guilds.Models.IGuildInfo _guildInfo;

    public GuildInfoViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        // Starts on the player's own guild, which is null when the player has none; in that case
        // the setter still runs and IsReady is false.
        GuildInfo = CurrentGuild;
    }

    public bool GuildIsFull
    {
        get { return GuildInfo.IsFull; }
    }

    /// <summary>
    /// With no guild, the child view model gets a newly constructed Emblem, so the view always has
    /// an emblem object rather than null.
    /// </summary>
    public GuildEmblemSpriteViewModel PrepareEmblemVM()
    {
        var vm = CreateChildViewModel<GuildEmblemSpriteViewModel>();

        if (GuildInfo != null)
        {
            vm.Emblem = GuildInfo.Emblem;
        }
        else
        {
            vm.Emblem = new Guilds.Models.Emblem();
        }

        return vm;
    }

    public bool LeftButtonEnabled
    {
        get
        {
            if (!IsReady)
                return false;

            // For the own guild, only a Head or Elder can press the button, which edits the guild.
            // For another guild, the button is enabled unless the guild is Closed or the player's
            // level is below its minimum entry level.
            return IsMyGuild
                       ? (PlayerGuildMember != null
                          && (PlayerGuildMember.GuildRole == Guilds.Models.GuildRole.Head
                              || PlayerGuildMember.GuildRole == Guilds.Models.GuildRole.Elder))
                       : GuildInfo.GuildType != Guilds.Models.GuildType.Closed && !CantJoinByLevel;
        }
    }

    public bool IsFull
    {
        get { return GuildInfo.IsFull; }
    }

    /// <summary>
    /// Returns localization keys, not localized text, checked in this priority: already in a guild,
    /// then full, then ByRequest. An open guild with room yields an empty string.
    /// </summary>
    public string JoinText
    {
        get
        {
            if (CurrentGuild != null)
                return "leave_your_guild_first_text";

            if (IsFull)
                return "guild_is_full_text";

            if (GuildInfo.GuildType == Guilds.Models.GuildType.ByRequest)
                return "request_entry_text";

            return string.Empty;
        }
    }

    public bool RightButtonEnabled
    {
        get
        {
            if (!IsReady)
                return false;

            // Takes the first DialogGuildsViewModel among the parents; First throws if there is
            // none, so this view model must sit under such a dialog. In InfoOnly mode the right
            // button is always disabled.
            if (Parents.OfType<DialogGuildsViewModel>().First().ContentCases == DialogGuildsViewModel.EContentCases.InfoOnly)
                return false;

            // For another guild the right button returns to the search view, so it stays enabled.
            if (!IsMyGuild)
                return true;

            if (CurrentGuild == null)
                return false;

            return true;
        }
    }

    public Guilds.Models.Services.ErrorCode CanLeaveGuild
    {
        // Asks the shared guild logic whether leaving is allowed. GetLeavingArguments reads
        // CurrentGuild.GuildId, so the player must have a current guild.
        get { return Use<Guilds.SharedLogic.IGuildSharedLogicQueries>().CanLeaveGuild(GetLeavingArguments()); }
    }

    public Guilds.Models.Services.ErrorCode CanRemoveGuild
    {
        get
        {
            return Use<Guilds.SharedLogic.IGuildSharedLogicQueries>().CanRemoveGuild(GetRemovementArguments());
        }
    }

    public Guilds.Models.IGuildInfo GuildInfo
    {
        get { return _guildInfo; }
        // Listeners are rebound before Invalidate so that later change events come from the new
        // guild; GuildInfo itself is announced last.
        set
        {
            _guildInfo = value;
            GuildChanged(null, value);
            Invalidate();
            PropertyChanged(() => GuildInfo);
        }
    }

    /// <summary>
    /// Raises change notifications for each derived property the view binds. A new computed display
    /// property must be added here, or the view keeps a stale value after a guild or member change.
    /// </summary>
    public void Invalidate()
    {
        PropertyChanged(() => LeftButtonEnabled);
        PropertyChanged(() => RightButtonEnabled);
        PropertyChanged(() => Members);
        PropertyChanged(() => Friends);
        PropertyChanged(() => Tokens);
        PropertyChanged(() => GuildType);
        PropertyChanged(() => Description);
        PropertyChanged(() => Helps);
        PropertyChanged(() => Level);
        PropertyChanged(() => Name);
        PropertyChanged(() => LeftButtonText);
        PropertyChanged(() => RightButtonText);
        PropertyChanged(() => IsReady);
        PropertyChanged(() => CantJoinByLevel);
        PropertyChanged(() => MinLevelText);
    }

    public string Level
    {
        get { return !IsReady ? string.Empty : GuildInfo.Level.ToString(); }
    }

    public string Description
    {
        get { return !IsReady ? string.Empty : GuildInfo.Description; }
    }

    public string Name
    {
        get { return !IsReady ? string.Empty : GuildInfo.Name; }
    }

    public string GuildType
    {
        get
        {
            return !IsReady
                       ? string.Empty
                       : Locale.Get(MessageAttribute.GetMessageByEnum(GuildInfo.GuildType));
        }
    }

    public string Members
    {
        get
        {
            // MaxMembers is read from definitions on each call; for example, 12 members with
            // MaxMembers 30 gives "12/30".
            int maxMembers = Use<IDataCenter>().Definitions.GuildOptions.MaxMembers;

            return !IsReady ? string.Empty : (GuildInfo.MembersCount + "/" + maxMembers);
        }
    }

    public string Friends
    {
        get { return !IsReady ? string.Empty : GuildInfo.Friends.Count.ToString(); }
    }

    /// <summary>
    /// For the own guild, ids come from the live CurrentGuild member dictionary; otherwise they
    /// come from GuildInfo's member list, or an empty list when there is no guild. Each call builds
    /// a new list.
    /// </summary>
    private List<Guilds.Models.UserId> MemberIds
    {
        get
        {
            Guilds.Models.GuildModel data = Use<IDataCenter>().Guild;
            if (IsMyGuild)
            {
                return data.CurrentGuild.GuildMembers.Select(pair => pair.Value.UserId).ToList();
            }
            return GuildInfo == null ? new List<Guilds.Models.UserId>() : GuildInfo.Members.ToList();
        }
    }

    public string Tokens
    {
        get { return !IsReady ? string.Empty : GuildInfo.TokensCount.ToString(); }
    }

    public string Helps
    {
        get { return !IsReady ? string.Empty : GuildInfo.HelpsCount.ToString(); }
    }

    public Guilds.Models.Emblem Emblem
    {
        // Falls back to a new default Emblem instead of null while not ready.
        get { return !IsReady ? new Guilds.Models.Emblem() : GuildInfo.Emblem; }
    }

    /// <summary>
    /// First releases the bindings held on the player's current guild. Then, for a non-null guild,
    /// it binds member dictionary changes to NotifyMemberChanged when the guild is the player's
    /// own. For any guild, changes to type, description, helps, level and name raise the matching
    /// display notification.
    /// </summary>
    private void GuildChanged(Guilds.Models.IGuildInfo oldGuild, Guilds.Models.IGuildInfo guild)
    {
        Guilds.Models.IGuildInfo myGuild = CurrentGuild;
        if (myGuild != null)
        {
            Binder.Release(myGuild);
        }
        if (guild != null)
        {
            if (IsMyGuild)
            {
                Binder.BindDictionary(CurrentGuild, g => g.GuildMembers, (@event, key, item) =>
                                                                             {
                                                                                 // Dictionary events that carry a null item are
                                                                                 // skipped.
                                                                                 if (item != null)
                                                                                     NotifyMemberChanged(item);
                                                                             });
            }
            Binder.BindProperty(guild, p => p.GuildType, (value, newValue) => PropertyChanged(() => GuildType));
            Binder.BindProperty(guild, p => p.Description, (value, newValue) => PropertyChanged(() => Description));
            Binder.BindProperty(guild, p => p.HelpsCount, (value, newValue) => PropertyChanged(() => Helps));
            Binder.BindProperty(guild, p => p.Level, (value, newValue) => PropertyChanged(() => Level));
            Binder.BindProperty(guild, p => p.Name, (value, newValue) => PropertyChanged(() => Name));
        }
        else
        {
            _guildInfo = null;
        }
    }

    /// <summary>
    /// A change to the player's own member record can change IsReady and the role-based button
    /// states, so it triggers a full Invalidate. Any member change refreshes the counts and the
    /// right button.
    /// </summary>
    private void NotifyMemberChanged(Guilds.Models.IBaseGuildMember key)
    {
        if (key.UserId == Use<IDataCenter>().Guild.PlayerId)
        {
            Invalidate();
        }
        PropertyChanged(() => RightButtonEnabled);
        PropertyChanged(() => Members);
        PropertyChanged(() => Friends);
        PropertyChanged(() => Tokens);
    }

    private Guilds.Models.Services.JoinOpenGuildArguments CreateJoinOpenGuildArguments()
    {
        return new Guilds.Models.Services.JoinOpenGuildArguments
                   {
                       StatisticsInfo = new Guilds.Models.Services.StatisticsInfo(GuildInfo),
                       InvitingGuildId = GuildInfo.GuildId,
                       IncomerId = Use<IDataCenter>().Guild.PlayerId,
                       EntryWay = Guilds.Models.Services.EntryWay.Self,
                   };
    }

    private Guilds.Models.Services.EntryRequestArguments CreateEntryRequestArguments()
    {
        return new Guilds.Models.Services.EntryRequestArguments
                   {
                       EntryGuildId = GuildInfo.GuildId,
                       StatisticsInfo = new Guilds.Models.Services.StatisticsInfo(GuildInfo)
                   };
    }

    /// <summary>
    /// Left button action. For the own guild it switches the parent dialog to Edit. Otherwise it
    /// acts by guild type: Open joins directly with EntryWay.Self, ByRequest sends an entry
    /// request, Closed does nothing, and any other enum value throws.
    /// </summary>
    public void ProcceedEditOrJoin()
    {
        if (!IsReady)
            return;

        if (IsMyGuild)
        {
            Parents.OfType<DialogGuildsViewModel>().First().ContentCases = DialogGuildsViewModel.EContentCases.Edit;
            return;
        }

        switch (GuildInfo.GuildType)
        {
            case Guilds.Models.GuildType.Open:
                Use<Guilds.SharedLogic.IGuildSharedLogicCommands>().JoinOpenGuild(CreateJoinOpenGuildArguments());
                break;

            case Guilds.Models.GuildType.ByRequest:
                Use<Guilds.SharedLogic.IGuildSharedLogicCommands>().RequestEntry(CreateEntryRequestArguments());
                break;

            case Guilds.Models.GuildType.Closed:
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public double RequestCooldownWaitTime
    {
        get { return GuildLocal.EntryRequestCooldown.WaitTime; }
    }

    public string RequestCooldownWaitTimeText
    {
        get { return ToolHelper.StringifyTime(RequestCooldownWaitTime, ToolHelper.DIALOG_TIME_SCHEMA, 2); }
    }

    public Guilds.Models.GuildLocal GuildLocal
    {
        get { return Use<IDataCenter>().Guild.Local; }
    }

    public bool IsMyGuild
    {
        // Compares guild id values rather than object references, so a separately fetched
        // GuildInfo still counts as the own guild. GuildInfo must be non-null whenever the player
        // has a guild.
        get { return CurrentGuild != null && CurrentGuild.GuildId.Value == GuildInfo.GuildId.Value; }
    }

    private Guilds.Models.Guild CurrentGuild
    {
        get { return Use<IDataCenter>().Guild.CurrentGuild; }
    }

    private Guilds.Models.GuildHouse GuildHouse
    {
        get { return Use<IDataCenter>().Guild.GuildHouse; }
    }

    private Guilds.Models.GuildMember PlayerGuildMember
    {
        get { return Use<IDataCenter>().Guild.PlayerGuildMember; }
    }

    /// <summary>
    /// For the own guild it also waits for PlayerGuildMember, because RightButtonText and other
    /// role checks dereference it.
    /// </summary>
    public bool IsReady
    {
        get
        {
            if (GuildInfo == null)
                return false;

            if (IsMyGuild && PlayerGuildMember == null)
                return false;

            return true;
        }
    }

    private int PlayerLevel
    {
        get { return Use<IDataCenter>().PlayerModel.Level; }
    }

    public bool CantJoinByLevel
    {
        // Never true for the own guild. For example, a minimum entry level of 15 and a player
        // level of 12 gives true, which disables the left button.
        get { return GuildInfo != null && !IsMyGuild && GuildInfo.MinimumEntryLevel > PlayerLevel; }
    }

    public string LeftButtonText
    {
        get { return !IsReady ? string.Empty : IsMyGuild ? Locale.Get("edit_guild") : Locale.Get("join_guild"); }
    }

    public string RightButtonText
    {
        get
        {
            if (!IsReady)
                return string.Empty;

            // In the own guild, a Head who is the only member sees destroy_guild, and everyone
            // else sees leave_guild; for example, a Head with 3 members sees leave_guild.
            return IsMyGuild
                       ? Locale.Get(PlayerGuildMember.GuildRole == Guilds.Models.GuildRole.Head && CurrentGuild.GuildMembers.Count == 1 ? "destroy_guild" : "leave_guild")
                       : Locale.Get("back_to_find");
        }
    }

    public bool IsHead
    {
        get { return IsMyGuild && PlayerGuildMember != null && PlayerGuildMember.GuildRole == Guilds.Models.GuildRole.Head; }
    }

    /// <summary>
    /// Fullness is checked locally first and returns NoPlace. Then the shared logic validates by
    /// guild type, and Closed or any other type returns Unknown.
    /// </summary>
    public Guilds.Models.Services.ErrorCode CanJoin
    {
        get
        {
            if (IsFull)
                return Guilds.Models.Services.ErrorCode.NoPlace;

            if (GuildInfo.GuildType == Guilds.Models.GuildType.Open)
                return Use<Guilds.SharedLogic.IGuildSharedLogicQueries>().CanJoinOpenGuild(CreateJoinOpenGuildArguments());

            if (GuildInfo.GuildType == Guilds.Models.GuildType.ByRequest)
                return Use<Guilds.SharedLogic.IGuildSharedLogicQueries>().CanRequestEntry(CreateEntryRequestArguments());

            return Guilds.Models.Services.ErrorCode.Unknown;
        }
    }

    /// <summary>
    /// Returns keys in this order: leaving allowed, removal allowed, removal refused with
    /// NotAllowed (the key asking to choose a new head). Otherwise it returns the text of the
    /// combined error.
    /// </summary>
    public string LeaveConfirmText
    {
        get
        {
            if (CanLeaveGuild.IsOk()) return "sure_want_quit_guild";

            if (CanRemoveGuild.IsOk()) return "sure_want_destroy_guild";

            if (CanRemoveGuild == Guilds.Models.Services.ErrorCode.NotAllowed) return "first_choose_new_head";

            return CanClickRightButton.Text();
        }
    }

    public Guilds.Models.Services.ErrorCode CanClickRightButton
    {
        // Combines the leave and remove checks through ErrorCode's Or.
        get { return CanLeaveGuild.Or(CanRemoveGuild); }
    }

    public string MinLevelText
    {
        // Passes the minimum entry level as a format argument to the localized text.
        get { return GuildInfo != null ? Locale.Get("you_need_higher_level", GuildInfo.MinimumEntryLevel) : string.Empty; }
    }

    /// <summary>
    /// For the own guild, removal is tried before leaving, so a permitted removal wins; if neither
    /// is allowed, nothing happens. For another guild, it switches the parent dialog to Join
    /// content.
    /// </summary>
    public void RightButtonClick()
    {
        if (!IsReady)
            return;

        if (IsMyGuild)
        {
            if (CanRemoveGuild.IsOk())
            {
                Use<Guilds.SharedLogic.IGuildSharedLogicCommands>().RemoveGuild(GetRemovementArguments());
            }
            else if (CanLeaveGuild.IsOk())
            {
                Use<Guilds.SharedLogic.IGuildSharedLogicCommands>().LeaveGuild(GetLeavingArguments());
            }

            return;
        }

        Parents.OfType<DialogGuildsViewModel>().First().ContentCases = DialogGuildsViewModel.EContentCases.Join;
    }

    /// <summary>
    /// Both argument builders read CurrentGuild rather than GuildInfo, so they always target the
    /// player's own guild.
    /// </summary>
    private Guilds.Models.Services.GuildLeavingArguments GetLeavingArguments()
    {
        return new Guilds.Models.Services.GuildLeavingArguments { GuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId };
    }

    private Guilds.Models.Services.GuildRemovementArguments GetRemovementArguments()
    {
        return new Guilds.Models.Services.GuildRemovementArguments { GuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId };
    }
}
