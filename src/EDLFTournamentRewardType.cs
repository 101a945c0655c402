/// <summary>
/// Tournament reward categories for win streak, battle points or rating points, numbered zero to
/// two.
/// </summary>
public enum EDLFTournamentRewardType
{
    WIN_STREAK = 0,
    BATTLE_POINTS = 1,
    RATING_POINTS = 2
}
