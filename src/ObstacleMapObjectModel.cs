/// <summary>
/// Map object for obstacles that adds nothing to MapObjectModel and only forwards its constructor
/// arguments.
/// </summary>
public class ObstacleMapObjectModel : MapObjectModel
{
    public ObstacleMapObjectModel(MapObjectDefinition _definition, IServiceContainer container, AJSValue _hash) : base(_definition, container, _hash) {}
}
