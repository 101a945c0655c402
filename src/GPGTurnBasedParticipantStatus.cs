/// <summary>
/// Participant states; Unknown is minus one, so the zero default is NotInvited, not Unknown.
/// </summary>
public enum GPGTurnBasedParticipantStatus
{
    Unknown = -1,
    NotInvited = 0,
    Invited = 1,
    Joined = 2,
    Declined = 3,
    Left = 4,
    Finished = 5,
    Unresponsive = 6
}
