/// <summary>
/// Builds the object model for a definition by testing the definition's runtime type, then runs
/// Parse on the new model with the same value. Dragon, crop and island definitions are tested in
/// three independent checks. Map object definitions go through an else-if chain where the first
/// matching type wins, and a plain map model covers any other map definition.
/// </summary>
public class ObjectModelFactory : ServiceBase, IObjectModelFactory
{
    public ObjectModelFactory()
    {
    }

    /// <summary>
    /// The first three checks are separate ifs, and the chain below replaces model whenever a map
    /// definition matches. The plain MapObjectModel is used only when nothing matched yet.
    /// </summary>
    public IObjectModel Create(ObjectDefinition def, AJSValue value)
    {
        IObjectModel model = null;
        if (def is DragonDefinition)
        {
            model = new DragonObjectModel(def as DragonDefinition, Container, value);
        }

        if (def is CropDefinition)
        {
            model = new CropObjectModel(def as CropDefinition, Container, value);
        }

        if (def is IslandDefinition)
        {
            model = new IslandObjectModel(def as IslandDefinition, Container, value);
        }

        // When the definition is not a MapObjectDefinition this is null, every test below is
        // false, and any model built above is kept.
        MapObjectDefinition mapObjectDefinition = def as MapObjectDefinition;
        if (mapObjectDefinition is StorageDefinition)
        {
            model = new StorageMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is HabitatDefinition)
        {
            model = new HabitatMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is BreedingPlaceDefinition)
        {
            model = new BreedingPlaceMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is FarmDefinition)
        {
            model = new FarmMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is NurseryDefinition)
        {
            model = new NurseryMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is DragonQuestObstacleDefinition)
        {
            // The first match wins, so the order of these tests decides which model a derived
            // definition type gets. A subclass placed below its base would receive the base model.
            model = new DragonQuestObstacleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is ObstacleDefinition)
        {
            model = new ObstacleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is DragonObstacleDefinition)
        {
            model = new DragonObstacleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is AmplifierDefinition)
        {
            model = new AmplifierMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is MagicLabDefinition)
        {
            model = new MagicLabMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is GuildHouseDefinition)
        {
            model = new GuildHouseMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is DLFTrainingCenterDefinition)
        {
            model = new DLFTrainingCenterMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is EvolutionTempleDefinition)
        {
            model = new EvolutionTempleMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is ForgeDefinition)
        {
            model = new ForgeMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (mapObjectDefinition is SmelteryDefinition)
        {
            model = new SmelteryMapObjectModel(mapObjectDefinition, Container, value);
        }
        else if (model == null && mapObjectDefinition != null)
        {
            // For example, a map definition of no listed type, with no model built above, gets a
            // plain MapObjectModel; a FarmDefinition stops at the FarmMapObjectModel branch
            // instead.
            model = new MapObjectModel(mapObjectDefinition, Container, value);
        }

        // An unknown definition type leaves model null and throws here. Parse runs again after the
        // constructors, which are also passed the value.
        model.Parse(value);

        return model;
    }
}
