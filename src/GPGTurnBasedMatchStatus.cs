/// <summary>
/// Turn-based match states numbered zero to five, with AutoMatching first.
/// </summary>
public enum GPGTurnBasedMatchStatus
{
    AutoMatching = 0,
    Active = 1,
    Complete = 2,
    Canceled = 3,
    Expired = 4,
    Deleted = 5
}
