/*
 * Chooses the view class for an object model by testing its runtime type in a fixed order. A
 * decor-category check and a generic map view serve as fallbacks. Islands get a lower creation
 * order so they are built before other objects.
 */
using System;

public class MapFactory : ServiceBase, IMapFactory
{
    public MapFactory()
    {
    }

    public IObjectView CreateView(IObjectModel model)
    {
        IObjectView objectView = null;
        // A null model throws before any type test.
        if (model == null)
        {
            throw new ArgumentNullException("model");
        }
        else if (model is CropObjectModel)
        {
            objectView = new CropObjectView(model, Container);
        }
        else if (model is IslandObjectModel)
        {
            objectView = new IslandObjectView(model, Container);
        }
        else if (model is DragonObjectModel)
        {
            objectView = new DragonObjectView(model as DragonObjectModel, Container);
        }
        else if (model is StorageMapObjectModel)
        {
            objectView = new StorageMapObjectView(model as StorageMapObjectModel, Container);
        }
        else if (model is HabitatMapObjectModel)
        {
            objectView = new HabitatMapObjectView(model as HabitatMapObjectModel, Container);
        }
        else if (model is BreedingPlaceMapObjectModel)
        {
            objectView = new BreedingPlaceMapObjectView(model as BreedingPlaceMapObjectModel, Container);
        }
        else if (model is FarmMapObjectModel)
        {
            objectView = new FarmMapObjectView(model as FarmMapObjectModel, Container);
        }
        else if (model is NurseryMapObjectModel)
        {
            objectView = new NurseryMapObjectView(model as NurseryMapObjectModel, Container);
        }
        else if (model is DragonQuestObstacleMapObjectModel)
        {
            // This test must stay ahead of the dragon obstacle test.
            // DragonQuestObstacleMapObjectModel derives from DragonObstacleMapObjectModel, so it
            // would otherwise get the plain dragon obstacle view.
            objectView = new DragonQuestObstacleMapObjectView(model as DragonQuestObstacleMapObjectModel, Container);
        }
        else if (model is ObstacleMapObjectModel)
        {
            objectView = new ObstacleMapObjectView(model as ObstacleMapObjectModel, Container);
        }
        else if (model is DragonObstacleMapObjectModel)
        {
            objectView = new DragonObstacleMapObjectView(model as DragonObstacleMapObjectModel, Container);
        }
        else if (model is AmplifierMapObjectModel)
        {
            objectView = new AmplifierMapObjectView(model as AmplifierMapObjectModel, Container);
        }
        else if (model is MagicLabMapObjectModel)
        {
            objectView = new MagicLabMapObjectView(model as MagicLabMapObjectModel, Container);
        }
        else if (model is GuildHouseMapObjectModel)
        {
            objectView = new GuildHouseMapObjectView(model as GuildHouseMapObjectModel, Container);
        }
        else if (model is DLFTrainingCenterMapObjectModel)
        {
            objectView = new DLFTrainingCenterObjectView(model as DLFTrainingCenterMapObjectModel, Container);
        }
        else if (model is EvolutionTempleMapObjectModel)
        {
            objectView = new EvolutionTempleMapObjectView(model as EvolutionTempleMapObjectModel, Container);
        }
        else if (model.DefinitionBase.Category == "decor")
        {
            // Decided by the definition's category rather than by type. Because it sits before the
            // forge and smeltery tests, a forge or smeltery model whose category is decor gets the
            // decor view.
            objectView = new DecorMapObjectView(model as MapObjectModel, Container);
        }
        else if (model is ForgeMapObjectModel)
        {
            objectView = new ForgeMapObjectView(model as ForgeMapObjectModel, Container);
        }
        else if (model is SmelteryMapObjectModel)
        {
            objectView = new SmelteryMapObjectView(model as SmelteryMapObjectModel, Container);
        }
        else
        {
            DebugLogs.D.LogWarning("Common", "Unspecified view created");
            // Types matched by no earlier test land here, and a warning is logged for each such
            // creation.
            objectView = new MapObjectView<MapObjectModel>(model as MapObjectModel, Container);
        }

        return objectView;
    }

    /// <summary>
    /// Islands return -1 and all other models 0. RecreateAll sorts by this value in ascending
    /// order, so islands come first.
    /// </summary>
    public int GetViewCreationOrder(IObjectModel model)
    {
        if (model is IslandObjectModel)
        {
            return -1;
        }

        return 0;
    }
}
