/// <summary>
/// Holds a news banner set entirely through its constructor: its time window, banner and text
/// placement, locale, minimum level, and the event, item or pack ids it points to. Type classifies
/// the banner by what it carries. A linked event wins over items, and a banner with neither is
/// plain text.
/// </summary>
public class NewsBannerDefinition
{
    /// <summary>
    /// The time argument becomes StartDate. textId is the only optional argument and defaults to
    /// null.
    /// </summary>
    public NewsBannerDefinition(long time, long expiresDate, string bannerId, string eventId, string[] itemsId, string packId, int textX, int textY, string localeId, int minLevel, string textId = null)
    {
        StartDate = time;
        ExpiresDate = expiresDate;
        BannerId = bannerId;
        EventId = eventId;
        TextId = textId;
        TextX = textX;
        TextY = textY;
        LocaleId = localeId;
        ItemsId = itemsId;
        PackId = packId;
        MinLevel = minLevel;
    }

    public long StartDate { get; private set; }
    public long ExpiresDate { get; private set; }
    public string BannerId { get; private set; }
    public string TextId { get; private set; }
    public string LocaleId { get; private set; }
    public int TextX { get; private set; }
    public int TextY { get; private set; }
    public string EventId { get; private set; }
    /// <summary>
    /// ItemsId alone has a public setter, so it can change after construction, and the Type result
    /// changes with it.
    /// </summary>
    public string[] ItemsId { get; set; }
    public int MinLevel { get; private set; }
    public string PackId { get; private set; }

    public NewsType Type
    {
        get
        {
            // Example: a banner with an event id and items is Event, one with an empty event id
            // and two items is Pack, and one with neither is Text. PackId plays no part in the
            // choice.
            if (!string.IsNullOrEmpty(EventId))
            {
                return NewsType.Event;
            }

            if (ItemsId != null && ItemsId.Length > 0)
            {
                return NewsType.Pack;
            }

            return NewsType.Text;
        }
    }
}
