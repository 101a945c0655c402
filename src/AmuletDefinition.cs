/*
 * Reads one craftable amulet's settings from a hash: crafting, insert and remove costs, duration,
 * elements, rarity, effects and unlock level. A null hash skips parsing, leaving every property at
 * its default.
 */
using Assets.Scripts.Gui.Dialog;

public class AmuletDefinition : ForgeItemObjectDefinition
{
    public AmuletDefinition(string typeId, AJSValue hash, IDefGenerator generator) : base(typeId, hash, generator)
    {
        if (hash != null)
        {
            Parse(hash);
        }
    }

    public bool Craftable { get; private set; }
    public CostDefinition CraftCost { get; private set; }
    public int Duration { get; private set; }
    public AmuletEffects Effects { get; private set; }
    public CostDefinition InsertCost { get; private set; }
    public CostDefinition RemoveCost { get; private set; }
    public int UnlockLevel { get; private set; }

    public override InfoType InfoType
    {
        get { return InfoType.AmuletCraftProcess; }
    }

    /// <summary>
    /// Every key except unlock_level is read without a presence check, and the inherited Elements
    /// and Rarity are set here as well.
    /// </summary>
    protected void Parse(AJSValue hash)
    {
        Craftable = hash["craftable"].AsBool;
        // The cost definitions get a null type id and share this definition's generator.
        CraftCost = new CostDefinition(null, hash["craft_cost"], _defGenerator);
        RemoveCost = new CostDefinition(null, hash["remove_cost"], _defGenerator);
        Elements = hash["element_types"].AsInt;
        Duration = hash["craft_duration"].AsInt;
        InsertCost = new CostDefinition(null, hash["insert_cost"], _defGenerator);
        Rarity = RarityTools.FromString(hash["rarity"].AsString);
        Effects = new AmuletEffects(hash["effects"]);
        // A missing unlock_level is stored as -1.
        UnlockLevel = hash.HasProperty("unlock_level") ? hash["unlock_level"].AsInt : -1;
    }
}
