/// <summary>
/// User match states, from Invited at zero to MatchCompleted at three.
/// </summary>
public enum GPGTurnBasedUserMatchStatus
{
    Invited = 0,
    AwaitingTurn = 1,
    YourTurn = 2,
    MatchCompleted = 3
}
