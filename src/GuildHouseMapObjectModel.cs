/*
 * A map object model with no behaviour of its own: its constructor, Parse and HandleContextEvent
 * all defer to MapObjectModel.
 */
using UnityEngine;

public class GuildHouseMapObjectModel : MapObjectModel
{
    public GuildHouseMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash) : base(definition, container, hash)
    {

    }
    public override void Parse(AJSValue hash)
    {
        base.Parse(hash);

    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);
    }
}
