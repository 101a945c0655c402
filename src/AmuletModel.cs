/// <summary>
/// Keeps an amulet's link to the armor it is set into. The link is read from the initial hash and
/// later changed by context events that target its armor_id property.
/// </summary>
public class AmuletModel : ForgeStorageItemModel
{
    public AmuletModel(AJSValue hash, IServiceContainer container) : base(hash, container)
    {
        if (hash.HasProperty("armor_id"))
            ArmorId = hash["armor_id"].AsInt;
    }

    public int? ArmorId { get; private set; }

    public AmuletDefinition Definition
    {
        get { return Use<IDataCenter>().Definitions.GetDefinition<AmuletDefinition>(TypeId); }
    }

    public override void HandleContextEvent(string[] path, AJSValue value)
    {
        // Only paths of exactly four segments are handled, with the fourth segment as the property
        // name.
        if (path.Length < 4)
            return;

        if (path.Length == 4)
            UpdateProperty(path[3], value);
    }

    void UpdateProperty(string name, AJSValue value)
    {
        switch (name)
        {
            case "armor_id":
                // A null value means the amulet was removed from its armor.
                if (value.IsNull)
                    ArmorId = null;
                else
                    ArmorId = value.AsInt;
                // Listeners are notified only for armor_id changes.
                InvokeModelUpdated();
                break;
        }
    }
}
