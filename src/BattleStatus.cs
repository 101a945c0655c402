/// <summary>
/// Battle outcomes start at one, so a zero default matches no named member.
/// </summary>
public enum BattleStatus
{
    Active = 1,
    Defeat = 2,
    Victory = 3
}
