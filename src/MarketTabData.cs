/// <summary>
/// One tab of a market category: its filter id, name, icon and the items it lists.
/// </summary>
public class MarketTabData
{
	public string FilterId { get; set; }

	public string Name { get; set; }

	public string IconId { get; set; }

	public BaseDefinition[] Items { get; set; }

	public bool HideLabel { get; set; }
}
