/// <summary>
/// Results returned by IDragonSelectionFilter.CheckDragon; Available is zero, and the other fifteen
/// members are distinct non-zero outcomes.
/// </summary>
public enum DragonAvailability
{
    Available = 0,
    Level = 1,
    Activity = 2,
    Storage = 3,
    Exchange = 4,
    Unavailable = 5,
    OppositeElement = 6,
    InconsistentElement = 7,
    FusionLevel = 8,
    Dead = 9,
    Other = 10,
    EvolutionUnavialable = 11,
    EvolutionMaxLevelForTemple = 12,
    EvolutionMaxLevel = 13,
    EvolutionNeed = 14,
    CantWearArmor = 15
}
