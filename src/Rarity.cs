/// <summary>
/// Rarity tiers ranked 1 to 8 from Common to Mythical, Undefined zero.
/// </summary>
public enum Rarity
{
    Undefined = 0,
    Common=1,
    Uncommon=2,
    Rare=3,
    Magnificent=4,
    Unique=5,
    Epic=6,
    Legendary=7,
    Mythical=8,

}
