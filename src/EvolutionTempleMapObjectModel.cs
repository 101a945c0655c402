
/// <summary>
/// Tracks which dragon sits in an evolution temple. Parse and HandleContextEvent both pass the
/// dragon_id value to ParseDragonId. It empties the inherited DragonsId collection and, unless the
/// value is null, adds that single id, so the collection holds zero or one entry.
/// </summary>
public class EvolutionTempleMapObjectModel : DragonLocationModel
{
    public EvolutionTempleMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash)
        : base(definition, container, hash)
    {
    }

    private const string DRAGON_PROPERY_NAME = "dragon_id";

    public override void Parse(AJSValue hash)
    {
        base.Parse(hash);
        if (hash.HasProperty(DRAGON_PROPERY_NAME))
        {
            ParseDragonId(hash[DRAGON_PROPERY_NAME]);
        }
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);
        if (splitPropertyName.Length == 4 && splitPropertyName[3] == DRAGON_PROPERY_NAME)
        {
            ParseDragonId(propertyValue);
        }
    }

    private void ParseDragonId(AJSValue dragonId){
        DragonsId.Clear();
        if (dragonId.IsNull)
        {
            return;
        }
        DragonsId.Add(dragonId.AsInt);
    }
}
