/// <summary>
/// Disable reasons; No is zero, so a default value carries no disable code.
/// </summary>
public enum DisableCode
{
    No = 0,
    CanWearArmor = 1,
    MoveItem = 2,
    MapItem = 3,
    Lvel = 4,
    MaxElementCountReached = 5,
    AdCantShow = 6,
    AdWaiting = 7,
    Other = 8
}
