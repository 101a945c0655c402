/*
 * Backs a dialog that changes one guild member's role. All four count labels and all four enabled
 * flags are computed each time they are read, from the user and the current guild. Each enabled
 * flag and ConfirmRole send the same RoleChangingArguments to the shared-logic check. So
 * ConfirmRole repeats the check behind each button before it sends the assignment for
 * SelectedRole.
 */
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.SharedLogic;

/// <summary>
/// Role choice for one guild member: how many places each role has taken and left, which roles
/// the shared logic lets the player assign, and the Guild_AssignNewRoleCommand on confirmation.
/// </summary>
public class DialogGuildRoleViewModel : ViewModelBase
{
    private UserInfo _user;

    public DialogGuildRoleViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
    }

    public UserInfo User
    {
        get { return _user; }
        set
        {
            _user = value;
            // Every label and flag reads _user, so each one is announced again when the user
            // changes. SelectedRole raises no notification.
            PropertyChanged(() => RoleHeadCountsLabel);
            PropertyChanged(() => RoleElderCountsLabel);
            PropertyChanged(() => RoleMentorCountsLabel);
            PropertyChanged(() => RoleMemberCountsLabel);
            PropertyChanged(() => HeadEnabled);
            PropertyChanged(() => ElderEnabled);
            PropertyChanged(() => MentorEnabled);
            PropertyChanged(() => MemberEnabled);
        }
    }

    public GuildRole SelectedRole { get; set; }

    public string RoleHeadCountsLabel { get { return CountsLabel(GuildRole.Head); } }
    public string RoleElderCountsLabel { get { return CountsLabel(GuildRole.Elder); } }
    public string RoleMentorCountsLabel { get { return CountsLabel(GuildRole.Mentor); } }
    public string RoleMemberCountsLabel { get { return CountsLabel(GuildRole.GuildMember); } }

    public bool HeadEnabled { get { return CanAssign(GuildRole.Head); } }
    public bool ElderEnabled { get { return CanAssign(GuildRole.Elder); } }
    public bool MentorEnabled { get { return CanAssign(GuildRole.Mentor); } }
    public bool MemberEnabled { get { return CanAssign(GuildRole.GuildMember); } }

    public string ConfirmText(GuildRole role)
    {
        string roleName = Use<ILocale>().Get(MessageAttribute.GetMessageByEnum(role));
        // With no user, the name slot gets an empty string instead of the call failing.
        return Use<ILocale>().Get("change_role_confirm_text", _user != null ? _user.UserName : string.Empty, roleName);
    }

    public void ConfirmRole()
    {
        // This repeats the button check. A role whose button is disabled sends nothing, and with
        // no user no role is sent.
        if (_user == null || !CanAssign(SelectedRole))
        {
            return;
        }
        Use<IGuildSharedLogicCommands>().AssignNewRole(Arguments(SelectedRole));
    }

    private Guild CurrentGuild
    {
        get { return Use<IDataCenter>().Guild.CurrentGuild; }
    }

    private string CountsLabel(GuildRole role)
    {
        Guild guild = CurrentGuild;
        // Counts the members who already hold the role. With no current guild the count is 0.
        int count = guild != null ? guild.GuildMembers.Count(m => m.Value.GuildRole == role) : 0;
        Dictionary<GuildRole, int> maxUsers = Use<IDataCenter>().Definitions.GuildOptions.MaxUsers;
        int max;
        // Example: two elders and MaxUsers[Elder] = 3 give "2/3". A role missing from MaxUsers, or
        // no table at all, gives just "2".
        if (maxUsers != null && maxUsers.TryGetValue(role, out max))
        {
            return count + "/" + max;
        }
        return count.ToString();
    }

    private bool CanAssign(GuildRole role)
    {
        // Without a user or a guild every role is disabled, so Arguments is never reached with a
        // null user.
        if (_user == null || CurrentGuild == null)
        {
            return false;
        }
        return Use<IGuildSharedLogicQueries>().CanAssignNewRole(Arguments(role)).IsOk();
    }

    private RoleChangingArguments Arguments(GuildRole role)
    {
        // Needs a non-null _user; both callers check for it first.
        return new RoleChangingArguments { UserId = _user.UserId, GuildRole = role };
    }
}
