/// <summary>
/// Element definition read from a hash whose "bitmask" and "id" entries are required; the id is put
/// into fixed format patterns to build icon names and the locale key for the display name. Unlike
/// the base fields, "eggs_filter" falls back to false when absent.
/// </summary>
public class ElementsDefinition : BaseDefinition
{
    private const string NAME_CONVENTION = "_element_name";
    private const string MARKET_ICON_CONVENTION = "icon_elements_{0}";
    private const string SELECTOR_ICON_CONVENTION = "element_{0}_icon";
    private const string DRAGON_ICON_CONVENTION = "icon_{0}_element";
    private const string FIGHT_ICON_CONVENTION = "icon_elements_{0}_fighting";

    private string _iconId;

    public ElementsDefinition(string typeId, AJSValue hash, IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // The hash is dereferenced without a null check, so it must be non-null and hold both
        // "bitmask" and "id".
        BitMask = hash["bitmask"].AsInt;
        _iconId = hash["id"].AsString;
        isEggsFilter = hash.HasProperty("eggs_filter") ? hash["eggs_filter"].AsBool : false;
    }

    public int BitMask { get; private set; }
    public bool isEggsFilter { get; private set; }

    public string GetIconByType(ElementIconType type)
    {
        var id = _iconId;
        switch (type)
        {
            case ElementIconType.DragonIcon:
                return string.Format(DRAGON_ICON_CONVENTION, id);
            case ElementIconType.SelectorIcon:
                return string.Format(SELECTOR_ICON_CONVENTION, id);
            case ElementIconType.MarketIcon:
                return string.Format(MARKET_ICON_CONVENTION, id);
            case ElementIconType.FightIcon:
                return string.Format(FIGHT_ICON_CONVENTION, id);
            // Any other icon type returns the bare id; for example id "fire" with FightIcon gives
            // "icon_elements_fire_fighting", but with this branch just "fire".
            default:
                return _iconId;
        }
    }

    /// <summary>
    /// Looked up in the locale on every read, using the key id + "_element_name".
    /// </summary>
    public string Name { get { return Locale.Instance.GetString(_iconId + NAME_CONVENTION); } }

    public override string ToString()
    {
        return "Element [" + Name + "]:[" + _iconId + "]:[" + TypeId + "]";
    }

}
