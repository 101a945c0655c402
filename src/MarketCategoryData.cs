/// <summary>
/// One market category (treasures, dragons, habitats...) with its tabs.
/// </summary>
public class MarketCategoryData
{
    public string Name;
    public string CategoryId;
    public string IconId;
    public MarketTabData[] Tabs;
}
