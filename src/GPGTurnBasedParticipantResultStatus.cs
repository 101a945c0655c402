/// <summary>
/// Participant result values zero to five, with Win as zero and therefore the default.
/// </summary>
public enum GPGTurnBasedParticipantResultStatus
{
    Win = 0,
    Loss = 1,
    Tie = 2,
    None = 3,
    Disconnect = 4,
    Disagreed = 5
}
