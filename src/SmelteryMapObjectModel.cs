
/// <summary>
/// Map object type whose only override passes context events straight to MapObjectModel, so it
/// behaves exactly like the base class.
/// </summary>
public class SmelteryMapObjectModel : MapObjectModel
{
    public SmelteryMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash)
        : base(definition, container, hash)
    {
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);
    }
}
