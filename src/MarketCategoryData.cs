/// <summary>
/// One market category: its id, name, icon and tabs, as MarketInitializer builds them.
/// </summary>
public class MarketCategoryData
{
	public string CategoryId { get; set; }

	public string Name { get; set; }

	public string IconId { get; set; }

	public MarketTabData[] Tabs { get; set; }
}
