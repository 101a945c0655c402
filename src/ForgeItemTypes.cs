/// <summary>
/// Forge item kinds, armor or amulet, with Armor as the zero default.
/// </summary>
public enum ForgeItemTypes
{
    Armor = 0,
    Amulet = 1
}
