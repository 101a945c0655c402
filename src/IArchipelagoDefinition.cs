/// <summary>
/// Archipelago definition with a type id that gives the IslandInfo for an island type id.
/// </summary>
public interface IArchipelagoDefinition
{
    IslandInfo GetIslandInfo(string islandTypeId);

    string TypeId { get; }
}
