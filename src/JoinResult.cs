/// <summary>
/// Outcomes of trying to join a guild, with Success as zero.
/// </summary>
public enum JoinResult
{
    Success,
    IsFull,
    AlreadyInGuild,
    CoolDown,
    NotReady,
    Request
}
