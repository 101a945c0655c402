/// <summary>
/// Dragon location type that adds nothing to DragonLocationModel beyond forwarding its constructor
/// arguments.
/// </summary>
public class StorageMapObjectModel : DragonLocationModel
{
    public StorageMapObjectModel(MapObjectDefinition _definition, IServiceContainer container, AJSValue _hash) : base(_definition, container, _hash) {} 
}
