/// <summary>
/// Builds the model class that matches the definition type, then parses the server value into it.
/// </summary>
public class ObjectModelFactory : ServiceBase, IObjectModelFactory
{
    public ObjectModelFactory()
    {
    }

    /// <summary>
    /// The first three checks are separate ifs, and the chain below replaces obj whenever a map
    /// definition matches. The plain MapObjectModel is used only when nothing matched yet.
    /// </summary>
    public IObjectModel Create(ObjectDefinition def, AJSValue value)
    {
        IObjectModel obj = null;
        if (def is DragonDefinition)
        {
            obj = new DragonObjectModel(def as DragonDefinition, Container, value);
        }

        if (def is CropDefinition)
        {
            obj = new CropObjectModel(def as CropDefinition, Container, value);
        }

        if (def is IslandDefinition)
        {
            obj = new IslandObjectModel(def as IslandDefinition, Container, value);
        }

        MapObjectDefinition mapObjectDefinition = def as MapObjectDefinition;
        if (mapObjectDefinition is StorageDefinition)
        {
            obj = new StorageMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is HabitatDefinition)
        {
            obj = new HabitatMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is BreedingPlaceDefinition)
        {
            obj = new BreedingPlaceMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is FarmDefinition)
        {
            obj = new FarmMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is NurseryDefinition)
        {
            obj = new NurseryMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is DragonQuestObstacleDefinition)
        {
            obj = new DragonQuestObstacleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is ObstacleDefinition)
        {
            obj = new ObstacleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is DragonObstacleDefinition)
        {
            obj = new DragonObstacleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is AmplifierDefinition)
        {
            obj = new AmplifierMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is MagicLabDefinition)
        {
            obj = new MagicLabMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is GuildHouseDefinition)
        {
            obj = new GuildHouseMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is DLFTrainingCenterDefinition)
        {
            obj = new DLFTrainingCenterMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is EvolutionTempleDefinition)
        {
            obj = new EvolutionTempleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is ForgeDefinition)
        {
            obj = new ForgeMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is SmelteryDefinition)
        {
            obj = new SmelteryMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (obj == null && mapObjectDefinition != null)
        {
            obj = new MapObjectModel(mapObjectDefinition, Container, value);
        }

        // An unknown definition type leaves obj null and throws here. Parse runs again after the
        // constructors, which are also passed the value.
        obj.Parse(value);

        return obj;
    }
}
