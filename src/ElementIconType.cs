/// <summary>
/// Icon contexts for an element of market, dragon, selector or fight; MarketIcon is the default.
/// </summary>
public enum ElementIconType
{
    MarketIcon = 0,
    DragonIcon = 1,
    SelectorIcon = 2,
    FightIcon = 3
}
