/*
 * Reads market restrictions from a definition hash into nullable properties that are set once, in
 * the constructor. Numbers go through ReadInt, the building names are copied into a new list, and
 * the description key is turned into text through Locale at load time, not on each read.
 */
using System.Collections.Generic;
using Assets.Scripts.GameData.Definitions;

/// <summary>
/// When an object shows in the market and may be bought: levels, a build limit and the
/// buildings it needs. An absent key leaves its restriction unset (null).
/// </summary>
public class RestrictionsDefinition : BaseDefinition, IRestrictionsDefinition
{
    public int? MinShowLevel { get; private set; }
    public int? MinAvailableLevel { get; private set; }
    public int? MaxBuilds { get; private set; }
    public IEnumerable<string> NeedBuildings { get; private set; }
    public string NeedsBuildingDescription { get; private set; }

    public RestrictionsDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // With no hash every restriction stays null, NeedBuildings and the description included.
        if (hash == null)
        {
            return;
        }
        MinShowLevel = ReadInt(hash, "min_show_level");
        MinAvailableLevel = ReadInt(hash, "min_available_level");
        MaxBuilds = ReadInt(hash, "max_builds");
        if (hash.HasProperty("need_buildings"))
        {
            List<string> buildings = new List<string>();
            foreach (AJSValue building in hash["need_buildings"].ToList())
            {
                buildings.Add(building.AsString);
            }
            NeedBuildings = buildings;
        }
        if (hash.HasProperty("needs_building_description"))
        {
            NeedsBuildingDescription = Locale.Instance.GetString(hash["needs_building_description"].AsString);
        }
    }

    static int? ReadInt(AJSValue hash, string key)
    {
        // A key holding a non-number, such as "5" written as a string, gives null, the same as an
        // absent key.
        if (!hash.HasProperty(key) || !hash[key].IsNumber)
        {
            return null;
        }
        return hash[key].AsInt;
    }
}
