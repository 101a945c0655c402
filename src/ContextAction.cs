/// <summary>
/// Five context cases, with DragonLowLevel as zero and therefore the default value.
/// </summary>
public enum ContextAction
{
    DragonLowLevel = 0,
    NoBuilding = 1,
    BuildingBuisy = 2,
    ReadyToGo = 3,
    NeedEvolutoin = 4
}
