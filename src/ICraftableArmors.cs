/// <summary>
/// Clearable model that answers whether a given armor definition can be crafted.
/// </summary>
public interface ICraftableArmors : IDataCenterModel, IClearable
{
    bool IsArmorCraftable(ArmorDefinition def);
}
