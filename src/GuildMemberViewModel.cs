/*
 * Backs one row of a guild member list, turning a MemberData into display strings, an avatar
 * texture, a role colour and a drop-down of member actions. Setting Mem drops the bindings held
 * for the previous member and avatar, fetches the new avatar, raises change notices for every
 * derived property, and then binds to the member's guild record. The constructor binds to the
 * local blacklist so MuteEnabled refreshes when the muted set changes. Most members read
 * _mem.UserInfo, so Mem must be set before they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Guilds.Models;
using Guilds.SharedLogic;
using Guilds.Parsing;
using UnityEngine;
using Guilds.Models.Services;


public class GuildMemberViewModel : ViewModelBase {

    public GuildMemberViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory) {
        // The callback ignores which entry changed and re-evaluates MuteEnabled for this row as a
        // whole.
        Binder.BindDictionary<BlackList, UserId, MuteRecord>(Use<IDataCenter>().Guild.Local.BlackList, list => list.Muted, (e, k, i) => {
            PropertyChanged(() => MuteEnabled);
        });
    }

	MemberData _mem;
    public MemberData Mem {
        get { return _mem; }
        set {
            // Release the old member's binding first, so a role or help change on a member no
            // longer shown does not reach this row.
            if (_mem != null) {
				if (_mem.GuildMember != null) {
                	Binder.Release(_mem.GuildMember);
				}
            }
            _mem = value;
            if (_avatar != null) {
                Binder.Release(_avatar);
            }
            // The new value must be non-null, because its UserInfo is read right here.
            _avatar = Use<IInfoLoadingService>().GetAvatarFromCacheOrDownload(_mem.UserInfo);
            // A cached avatar may already be loaded, so notify now; the binding below covers
            // avatars that finish loading later.
            if (_avatar.Loaded) {
                PropertyChanged(() => Avatar);
            }
            Binder.BindProperty(_avatar, a => a.Item, (oldValue, newValue) => {
                PropertyChanged(() => Avatar);
            });
            PropertyChanged(() => Mem);
            PropertyChanged(() => Helps);
            PropertyChanged(() => Order);
            PropertyChanged(() => Role);
            PropertyChanged(() => Name);
            PropertyChanged(() => Level);
            PropertyChanged(() => Tokens);
            PropertyChanged(() => OptionsEnabled);
            PropertyChanged(() => ScrollBgColor);
            PropertyChanged(() => MuteEnabled);
            PropertyChanged(() => SocialAvailable);
            PropertyChanged(() => SocialSpriteName);

			// Members of guilds other than the player's have no GuildMember record, so there is
			// nothing further to bind.
			if (_mem.GuildMember == null)
				return;
            
            Binder.BindProperty(_mem.GuildMember, m => m.GuildRole, (oldValue, newValue) => {
                // The list's Data sorts by role, so a role change asks the parent to rebuild and
                // renumber the whole list.
                if (oldValue != newValue) {
                    FindParent<GuildMembersListViewModel>().Update();
                }
            });
            Binder.BindProperty(_mem.GuildMember, m => m.HelpsCount, (oldValue, newValue) => PropertyChanged(() => Helps));
        }
    }

    public string Name {
        get { return _mem == null ? string.Empty : _mem.UserInfo.UserName; }
    }

    DelayedLoadable<UserInfo, Texture> _avatar;
    public Texture Avatar {
        get { return _avatar == null ? null : _avatar.Item; }
    }

    public string Level {
        get { return _mem == null ? string.Empty : _mem.UserInfo.Level.ToString("D"); }
    }

    public string Helps {
        get { return _mem == null ? string.Empty : _mem.HelpsCount.ToString(); }
    }

    public string Tokens {
        get { return _mem == null ? string.Empty : _mem.UserInfo.TokenCount.ToString(); }
    }

    /// <summary>
    /// Order is the 1-based rank that the parent list assigns; "0" means no member is set.
    /// </summary>
    public string Order {
        get { return _mem == null ? "0" : _mem.Order.ToString("D"); }
    }

    internal string SocialSpriteName {
        get { return SocialAvailable ? _mem.UserInfo.SocialNetwork.SocialImage : string.Empty; }
    }

    internal bool SocialAvailable {
        get { return _mem != null && _mem.UserInfo.SocialNetwork != null && _mem.UserInfo.SocialNetwork.SocialImage != null; }
    }

    public GuildRole GuildRole {
        // Falls back to the enum value 0 when no member is set.
        get { return (GuildRole)(_mem == null ? 0 : (int)_mem.Role); }
    }

    public string Role {
        get { return _mem == null ? string.Empty : Locale.Get(MessageAttribute.GetMessageByEnum(_mem.Role)); }
    }
    public Color ScrollBgColor {
        get { 
            if (_mem != null) {
                // A role with no entry in the definitions' RoleColors uses the default scroll
                // colour, as does an unset member.
                Dictionary<GuildRole, Color> snapShot = Use<IDataCenter>().Definitions.GuildOptions.RoleColors;
                Color color;
                if (snapShot.TryGetValue(_mem.Role, out color)) {
                    return color;
                }
            }
            return Constants.Styles.Colors.ScrollDefaultColor; 
        }
    }

    public GuildRole MyRole {
        // Yields 0 when the player has no guild member record.
        get { return (GuildRole)(Use<IDataCenter>().Guild.PlayerGuildMember == null ? 0 : (int)Use<IDataCenter>().Guild.PlayerGuildMember.GuildRole); }
    }

    public bool IsMyGuild {
        // Guilds are matched by GuildId.Value, and this also requires that the row has a
        // GuildMember, which only the player's own guild supplies.
        get { return Use<IDataCenter>().Guild.CurrentGuild != null && _mem != null && _mem.GuildMember!=null && Use<IDataCenter>().Guild.CurrentGuild.GuildId.Value == _mem.GuildMember.GuildId.Value; }
    }

    internal void InviteFriend() {
        var args = new FriendshipRequestArguments() { InviteeId = _mem.UserInfo.UserId };
        Use<IGuildSharedLogicCommands>().RequestFriendship(args);
    }

    internal DropDownGuildScenarioViewModel GetDropDownVM () {
        DropDownGuildScenarioViewModel vm = new DropDownGuildScenarioViewModel(ScreenName.Guild, _container, _viewModelFactory);
        List<DropDownValue> values = new List<DropDownValue>();
        // Members of other guilds get no actions; the Visit button is still added below.
        if (IsMyGuild) {
            if (!IsMyFriend) {
                values.Add(new DropDownValue((int)GuildMemberViewModelOption.InviteFriend, "invite_friend", ColoredButton.ButtonColors.GREEN));
            }
            if (MuteEnabled) {
                values.Add(new DropDownValue((int)GuildMemberViewModelOption.Unmute, "unmute", ColoredButton.ButtonColors.GREEN));
            }
            else {
                values.Add(new DropDownValue((int)GuildMemberViewModelOption.Mute, "mute", ColoredButton.ButtonColors.GREEN));
            }
            // IsMyGuild guarantees a CurrentGuild, which GetKickingArguments reads.
            if (Use<IGuildSharedLogicQueries>().CanKick(GetKickingArguments()).IsOk()) {
                values.Add(new DropDownValue((int)GuildMemberViewModelOption.Kick, "exclude", ColoredButton.ButtonColors.RED));
            }
            // Change role is offered if at least one GuildRole value passes CanAssignNewRole for
            // this member.
            if (Enum.GetValues(typeof(GuildRole)).Cast<GuildRole>().Any(role => Use<IGuildSharedLogicQueries>().CanAssignNewRole(GetRoleChangingArgumentsArguments(role)).IsOk())) {
                values.Add(new DropDownValue((int)GuildMemberViewModelOption.ChangeRole, "change_role", ColoredButton.ButtonColors.GREEN));
            }
        }
        vm.Initialize(values, null, DropDownSide.Right, ArrowAlign.Middle);
        vm.HybridId = _mem.UserInfo.UserId;
        vm.UserName = _mem.UserInfo.UserName;
        vm.AddStandartButtons(DropDownGuildScenarioViewModel.StandartButton.Visit);
        return vm;
    }

    public bool IsMyFriend {
        get { return Use<ISocialUser>().IsFriend(_mem.UserInfo.UserId); }
    }

    public bool OptionsEnabled {
        // Hides the options on the player's own row.
        get { return IsMyGuild && Use<IConfig>().UserId != _mem.UserInfo.UserId; }
    }

    public bool MuteEnabled {
        // A member counts as muted when their id is a key in the blacklist's Muted dictionary.
        get { return Use<IDataCenter>().Guild.Local.BlackList.Muted.Any(a => a.Key == _mem.UserInfo.UserId);  }
    }

    public void GoToUser() {
        IGameStateService gameService = Use<IGameStateService>();
        // The window type is reset to NONE before the room switch.
        gameService.OpenBattleSceneWindowType = EventOnBattleSceneStart.NONE;
        Use<ISwitchRoomController>().SwitchRoom(_mem.UserInfo.UserId);
    }

    public DialogGuildRoleViewModel CreateRoleVM() {
        DialogGuildRoleViewModel vm = CreateChildViewModel<DialogGuildRoleViewModel>();
        vm.User = _mem.UserInfo;
        return vm;
    }

	public void Kick() {
		if (_mem != null) {
			Use<IGuildSharedLogicCommands>().Kick (GetKickingArguments ());
		}
	}

    RoleChangingArguments GetRoleChangingArgumentsArguments(GuildRole role) {
        return new RoleChangingArguments () { UserId = _mem.UserInfo.UserId, GuildRole = role };
    }

	KickingArguments GetKickingArguments() {
		// The local player is recorded as the one doing the kick, and CurrentGuild must be
		// non-null here.
		return new KickingArguments () { KickedId = _mem.UserInfo.UserId, SeizedById = Use<IDataCenter>().Guild.PlayerId, GuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId};
	}

	/// <summary>
	/// Mute and UnMute differ only in IsMuted; the constructor's blacklist binding refreshes
	/// MuteEnabled once the muted set changes.
	/// </summary>
	public void Mute() {
		if (_mem != null) {
			Use<IGuildSharedLogicCommands>().UpdateMute (new Guilds.Models.Services.MutingArguments () {IsMuted = true, UserId = _mem.UserInfo.UserId});
		}
	}

	public void UnMute() {
		if (_mem != null) {
			Use<IGuildSharedLogicCommands>().UpdateMute (new Guilds.Models.Services.MutingArguments () {IsMuted = false, UserId = _mem.UserInfo.UserId});
		}
	}
}
