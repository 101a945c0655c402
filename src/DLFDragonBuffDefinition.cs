/*
 * Holds one buff entry, deserialized by matching JSON keys to these snake_case properties, and
 * forwards its display data to the DragonDefinition named by dragon_type_id. That data is rarity,
 * name, description, icon and info fields. Every forwarded read looks the dragon up again through
 * Locator.Def, and nothing is cached.
 */
using Assets.Scripts.GameData.Definitions;
using System.Collections.Generic;

public class DLFDragonBuffDefinition : BaseDefinition, IRarity, IObjectDefinitionDescription
{

    public DLFDragonBuffDefinition()
    {

    }

    public static string PROPERTY_FEED_COUNT = "feed_counter";
    public static string PROPERTY_EVOLUTION_RANK = "evolution_counter";
    public static string PROPERTY_BATTLE_RANK = "victory_count";

    public string name { get; set; }
    public string description { get; set; }
    public string dragon_type_id { get; set; }
    public Dictionary<string, int> properties { get; set; }
    public List<int> skills { get; set; }

    public string ItemName { get; set; }

    /// <summary>
    /// Returns null for an empty dragon_type_id. The forwarding properties below dereference the
    /// result directly, so they need a non-null, non-empty id that names a known dragon.
    /// </summary>
    public DragonDefinition GetDragonDefinition
    {
        get
        {
            if (dragon_type_id.Length > 0)
                return Locator.Def.GetDefinition<DragonDefinition>(dragon_type_id);

            return null;
        }
    }

    /// <summary>
    /// A missing key reads as 0, so an absent counter such as feed_counter behaves like zero.
    /// </summary>
    public int GetProperty(string key)
    {
        return properties.ContainsKey(key) ? properties[key] : 0;
    }

    public Rarity Rarity
    {
        get { return this.GetDragonDefinition.Rarity; }
    }

    public string Name
    {
        get
        {
            return this.GetDragonDefinition.Name;
        }
    }

    public string Description
    {
        get
        {
            return this.GetDragonDefinition.Description;
        }
    }

    public string IconId
    {
        get
        {
            return this.GetDragonDefinition.IconId;
        }
    }

    public Assets.Scripts.Gui.Dialog.InfoType InfoType
    {
        get
        {
            return this.GetDragonDefinition.InfoType;
        }
    }

    public IBaseDefinition InfoDefinition
    {
        get
        {
            return this.GetDragonDefinition.InfoDefinition;
        }
    }
}
