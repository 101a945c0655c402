/*
 * Map object that holds dragon eggs, adding a capacity check and egg queries on top of
 * DragonLocationModel. The egg lists are rebuilt from the shared models pool on each access by
 * filtering on this item's id. Placing a new dragon logs an event when its rarity is Rare or
 * higher.
 */
using System;
using System.Linq;

public class NurseryMapObjectModel : DragonLocationModel
{
	private readonly IServiceContainer _container;
	
    public NurseryMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash)
        : base(definition, container, hash)
    {
    	_container = container;
    }

    public bool CanPlaceEgg
    {
        get
        {
            // The cast throws if the definition is not a NurseryDefinition, and a missing capacity
            // means no egg can be placed.
            var nursary = (NurseryDefinition)this.Definition;

            int? capacity = nursary.EggCapacity;
            return capacity.HasValue && DragonsId.Count < capacity.Value;
        }
    }

    protected override void OnNewDragonPlaced(int id)
    {
      LogNewDragon(id);
    }

    void LogNewDragon(int dragonId)
    {
      // Logging is skipped when the placed object's definition is not a dragon.
      var dragonTypeDef = _container.Use<IDataCenter>().ModelsPool.GetObjectModel(dragonId).DefinitionBase as DragonDefinition;
      if (dragonTypeDef == null) return;

      var rarity = dragonTypeDef.Rarity;
      if (rarity >= Rarity.Rare) {
        UserEventLog.LogEvent(UserEventType.get_rare_egg, null, new object[] { dragonTypeDef.TypeId });
      }
    }

    public bool IsAnyToSpeedUp
    {
        get
        {
          return EggsInProgress.Length > 0;
        }
    }

    /// <summary>
    /// Incubated eggs (that not in progress)
    /// </summary>
    public DragonObjectModel[] Eggs
    {
        get
        {
            var dataCenter = _container.Use<IDataCenter>();

            return dataCenter.ModelsPool
                .GetObjects<DragonObjectModel>(x => x.IsEgg && x.LocationId == this.ItemId)
                .ToArray();
        }
    }

    public DragonObjectModel[] EggsInProgress
    {
        get
        {
            var dataCenter = _container.Use<IDataCenter>();

            // Reward dragons are excluded, so they never make IsAnyToSpeedUp true.
            return dataCenter.ModelsPool
                .GetObjects<DragonObjectModel>(x => x.IsEggInProgress && !x.IsRewardDragon && x.LocationId == this.ItemId)
                .ToArray();
        }
    }
}
