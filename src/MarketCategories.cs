

/// <summary>
/// Holds the string ids of the market's categories and, in the second class, of its list filters,
/// and maps an element mask to a filter id.
/// </summary>
public class MarketCategories
{
    public static readonly string Treasures = "treasures";
    public static readonly string MobileTreasures = "mobile_treasures";
    public static readonly string Dragons = "eggs";
    public static readonly string Decor = "decor";
    public static readonly string Islands = "islands";
    public static readonly string Buildings = "buildings";
    public static readonly string Habitats = "habitats";

}

public class MarketCategoriesFilters
{
    public static readonly string All = "all";

    public static readonly string Amplifiers = "amplifier";
    public static readonly string Farms = "farms";
    public static readonly string Buildings = "buildings";
    public static readonly string Plants = "plants";
    public static readonly string Other = "other";
    public static readonly string Obstacles = "obstacles";
    public static readonly string Reals = "real_balance";
    public static readonly string Gold = "game_balance";
    public static readonly string Food = "food";

    /// <summary>
    /// Returns All when the element mask is 0 or the element helper is not yet initialized;
    /// otherwise the filter is the type id of the element the mask selects.
    /// </summary>
    public static string ToFilter(int _elementType)
    {
        if (_elementType == 0 || !ElementsHelper.IsInitialized) return All;

        return ElementsHelper.GetElementByMask(_elementType).TypeId;
    }
}
