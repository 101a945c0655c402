
/// <summary>
/// Holds a forge's current craft, parsed from the craft entry of the initial hash or of a context
/// update. A null entry clears it to null, while a missing key in Parse keeps the old value. The
/// forge counts as available in states 3 and 4 in addition to whatever the base allows. Free space
/// is read from the shared forge storage, and WithMaybeFreeSpace invokes exactly one of its two
/// callbacks depending on that check.
/// </summary>
public class ForgeMapObjectModel : MapObjectModel
{
    public CraftInfo Craft { get; private set; }

    public ForgeMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash)
        : base(definition, container, hash)
    {
    }

    public override void Parse(AJSValue hash)
    {
        base.Parse(hash);

        if (hash.HasProperty("craft"))
        {
            Craft = ParseCraftInfo(hash["craft"]);
        }
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);

        if (splitPropertyName.Length == 4 && splitPropertyName[3] == "craft")
        {
            Craft = ParseCraftInfo(propertyValue);
        }
    }

    private CraftInfo ParseCraftInfo(AJSValue data)
    {
        if (data.IsNull)
        {
            return null;
        }

        return new CraftInfo
        {
            ItemType = data["item_type"].AsString,
            TypeId = data["type_id"].AsString
        };
    }

    public override bool IsAvailable()
    {
        return base.IsAvailable() || (StateId == 3 || StateId == 4);
    }

    public class CraftInfo
    {
        public string ItemType;
        public string TypeId;
    }

    public bool HasFreeSpace()
    {
        return !this.Use<IDataCenter>().ForgeStorage.IsFull();
    }

    public void WithMaybeFreeSpace(System.Action onFreeSpace, System.Action onNoFreeSpace)
    {
        if (HasFreeSpace())
        {
            onFreeSpace.Invoke();
        }
        else
        {
            onNoFreeSpace.Invoke();
        }
    }
}
