/// <summary>
/// Ids of the guild member drop-down entries; GuildMemberScrollElementMediator acts on them by
/// number (1 is ignored).
/// </summary>
public enum GuildMemberViewModelOption
{
    None = 1,
    ChangeRole = 2,
    Kick = 3,
    Mute = 4,
    Unmute = 5,
    InviteFriend = 6
}
