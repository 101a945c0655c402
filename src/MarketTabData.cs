/// <summary>
/// One tab of a market category: its filter id, title, icon and the items it lists.
/// </summary>
public class MarketTabData
{
    public string Name;
    public string FilterId;
    public string IconId;
    public BaseDefinition[] Items;
    public bool HideLabel;
}
