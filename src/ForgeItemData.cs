/// <summary>
/// Holds one entry of the forge item lists: its definition, storage model, prefab name, weight,
/// element table and a disable reason. The armor and amulet subclasses retype Definition to their
/// own definition class.
/// </summary>
public abstract class ForgeItemData
{
    public ObjectDefinition Definition { get; set; }
    public ForgeStorageItemModel Model;

    public string PrefabName;
    public string DisableReason;
    public int Weight;
    public ElementsTableDefinition ElemtsTable;
}

public class ForgeArmorItemData : ForgeItemData
{
    public const string CRAFT_ARMOR_PREFAB = "CreateArmorScrollInfo";
    public const string STORE_ARMOR_PREFAB = "StoreArmorScrollInfo";

    /// <summary>
    /// The new property reads the base value through "as", so a definition of another type reads as
    /// null.
    /// </summary>
    public new ArmorDefinition Definition
    {
        get { return base.Definition as ArmorDefinition; }
        set { base.Definition = value; }
    }
}

public class ForgeAmuletItemData : ForgeItemData
{
    public const string CRAFT_AMULET_PREFAB = "CreateAmuletScrollInfo";
    public const string STORE_AMULET_PREFAB = "StoreAmuletScrollInfo";

    public new AmuletDefinition Definition
    {
        get { return base.Definition as AmuletDefinition; }
        set { base.Definition = value; }
    }
}
