/// <summary>
/// Three rarity tiers with Normal as zero, the default for unset values.
/// </summary>
public enum DragonRarity
{
    Normal = 0,
    Rare = 1,
    Unique = 2
}
