/*
 * Keeps the client's live set of map object models, keyed by item id, plus a separate index from
 * type id to item ids, both fed by "map.*" context events. HandleContextEvent sends whole-item
 * payloads for dragons, crops, islands and items to create, update or remove models, and sends
 * "item_type_index" payloads to the type index. The two collections are updated independently, so
 * type-based queries reflect only index events. Creating or updating parses the model, reserves
 * its name and raises OnObjectCreated. Removal releases the name, raises OnObjectRemoved, destroys
 * the model and drops it. The query members filter these collections by model class, state,
 * element bits, map item type or archipelago.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Event payload carrying the affected model and optional extra arguments; the pool raises it with
/// the model only.
/// </summary>
public class GameModelEvent
{
    public GameModelEvent()
    {
    }

    public GameModelEvent(IObjectModel model, Dictionary<string, object> args = null)
    {
        Model = model;
        Args = args;
    }

    public IObjectModel Model { get; private set; }
    public Dictionary<string, object> Args { get; set; }
}

public class GameObjectsPool : AContextEventHandler, IDataCenterModel, IClearable, IGameObjectsPool
{
    /// <summary>
    /// Live models keyed by ItemId; entries are added only in CreateOrUpdateItem and removed only
    /// in RemoveModel.
    /// </summary>
    private readonly Dictionary<int, IObjectModel> _items = new Dictionary<int, IObjectModel>();
    /// <summary>
    /// Maps a type id to item ids and is maintained only by item_type_index events, never by item
    /// creation or removal. It is not readonly because a null index event replaces it whole.
    /// Additions don't check for an existing id, so a list can hold the same id twice.
    /// </summary>
    private Dictionary<string, List<int>> _typeHash = new Dictionary<string, List<int>>();

    public GameObjectsPool(IServiceContainer container)
        : base(container)
    {
    }

    public List<IObjectModel> Items
    {
        // Returns a snapshot list, so callers can iterate it while models are being removed.
        get { return _items.Values.ToList(); }
    }

    public DragonObjectModel[] Dragons
    {
        get
        {
            // Hatched dragons only: the state must be past the egg-complete state, and reward
            // dragons are excluded.
            return GetObjects<DragonObjectModel>(x =>
            x.StateId > DragonObjectModel.DRAGON_EGG_COMPLETE_STATE && !x.IsRewardDragon).ToArray();
        }
    }

    public IslandObjectModel[] Islands
    {
        get
        {
            // For each island definition that has at least one indexed item, only the first
            // indexed id is looked up. The model is kept if it is an IslandObjectModel in the
            // Completed state. An id that is indexed but not loaded in _items yields null and is
            // filtered out.
            return Use<IDataCenter>().Definitions.Islands
                .Where(islandDef => HasItemOfType(islandDef.TypeId))
                .Select(islandDef => GetObjectModel(GetItemsIdByType(islandDef.TypeId)[0]))
                .Select(objectModel => objectModel as IslandObjectModel)
                .Where(model => model != null && model.StateId == (int)IslandObjectModel.States.Completed).ToArray();
        }
    }

    public DragonObjectModel[] BattleDragons
    {
        get
        {
            // Same hatched test as Dragons but without the reward-dragon exclusion; it also
            // requires the definition to allow fighting.
            return _items.Values.OfType<DragonObjectModel>().Where(
                dragon => dragon.StateId > DragonObjectModel.DRAGON_EGG_COMPLETE_STATE && dragon.Definition.CanFight).ToArray();
        }
    }

    /// <summary>
    /// Starts with an empty handler, so it is never null; OnObjectRemoved and OnItemsChange have no
    /// default and are null-checked before being raised.
    /// </summary>
    public event Action<GameModelEvent> OnObjectCreated = delegate { };
    public event Action<GameModelEvent> OnObjectRemoved;
    public event Action<string> OnItemsChange;

    public IObjectModel GetObjectModel(int id)
    {
        // Unknown ids give null rather than throwing.
        return _items.ContainsKey(id) ? _items[id] : null;
    }

    public bool HasItem(int id)
    {
        return _items.ContainsKey(id);
    }

    public int NumObjectsOfType(string typeId)
    {
        // Counts index entries, so a duplicated id is counted twice.
        return _typeHash.ContainsKey(typeId) ? _typeHash[typeId].Count : 0;
    }

    public int NumObjectsOfMapType(string typeId)
    {
        // Throws when typeId has no MapObjectDefinition and returns -1 when it has no map item
        // type. Otherwise it sums the index counts of every type grouped under that map item type.
        // For example, a group holding types A and B with 2 and 3 indexed ids gives 5.
        var def = Use<IDataCenter>().Definitions.GetDefinition<MapObjectDefinition>(typeId);
        if (def == null)
            throw new Exception("Can count map type for MapObjects only");

        string mapItemType = def.MapItemType;
        if (string.IsNullOrEmpty(mapItemType))
            return -1;

        return Use<IDataCenter>().Definitions.MapItemTypes[mapItemType].Sum((t) => NumObjectsOfType(t));
    }

    public List<int> GetMapObjectsOfMapItemType(string mapTypeId)
    {
        
        List<int> ret = new List<int>();
        // mapTypeId is looked up directly, so it should be a known map item type (see
        // IsMapItemType); grouped types with no index entry add nothing.
        foreach (string type in Use<IDataCenter>().Definitions.MapItemTypes[mapTypeId])
        {
            if (_typeHash.ContainsKey(type))
            {
                ret.AddRange(_typeHash[type]);
            }    
        }
        return ret;
    }

    public bool IsMapItemType(string arg)
    {
        return Use<IDataCenter>().Definitions.MapItemTypes.ContainsKey(arg);
    }

    public void Clear()
    {
        // Iterates a copy because RemoveModel deletes from _items inside the loop; each model is
        // released and announced before the index is wiped.
        foreach (IObjectModel model in _items.Values.ToList())
        {
            RemoveModel(model);
        }
        _typeHash.Clear();
    }

    public bool HasItemOfType(string typeId)
    {
        // False both for unknown types and for types whose list has been emptied by removals.
        return _typeHash.ContainsKey(typeId) && _typeHash[typeId].Any();
    }

    public int? GetForgeId()
    {
        // Asks the shared map for a forge in any of these four states; the result is null when
        // none matches.
        return Use<ISharedLogicQuery>().Map.GetItemByTypeAndState(
            "forge", new[]
            {
                (int)ItemState.Idle,
                (int)ItemState.Crafting,
                (int)ItemState.CraftingFinishedAndAwaitingClick,
                (int)ItemState.UpgradeFinishedAndAwaitingClick
            });
    }

    public int? GetSmelteryId()
    {
        return Use<ISharedLogicQuery>().Map.GetItemByTypeAndState(
                "smeltery", new[]
                {
                    (int) ItemState.Idle,
                    (int) ItemState.Crafting,
                    (int) ItemState.CraftingFinishedAndAwaitingClick,
                    (int) ItemState.UpgradeFinishedAndAwaitingClick
                });
    }

    /// <summary>
    /// Returns first found on map forge.
    /// </summary>
    public ForgeMapObjectModel GetForge()
    {
        var forgeId = GetForgeId();
        // An id with no loaded model gives null; a model of another class makes the cast throw.
        return forgeId.HasValue ? (ForgeMapObjectModel) GetObjectModel(forgeId.Value) : null;
    }

    public SmelteryMapObjectModel GetSmeltery()
    {
        var smeltery = GetSmelteryId();
        return smeltery.HasValue ? (SmelteryMapObjectModel)GetObjectModel(smeltery.Value) : null;
    }

    public List<int> GetItemsIdByType(string typeId)
    {
        // Returns a fresh list so callers cannot change the index; unknown types give an empty
        // list.
        List<int> ret = new List<int>();
        if (!_typeHash.ContainsKey(typeId)) return ret;
        ret.AddRange(_typeHash[typeId]);
        return ret;
    }

    public string GetItemTypeById(int itemId)
    {
        // Linear scan over every type list. The first type containing the id in dictionary order
        // wins, and an id absent from the index throws.
        foreach (var type in _typeHash)
        {
            if (type.Value.Any(idPair => idPair == itemId))
            {
                return type.Key;
            }
        }
        throw new Exception("Item with specified id not found!");
    }

    public List<DragonObjectModel> AllOwnedDragonsOfElements(int elements)
    {
        List<DragonObjectModel> result = new List<DragonObjectModel>();
        // The fold adds every dragon when elements is 0 or below; otherwise it keeps a dragon
        // whose ElementTypes shares any bit with elements. For example, elements 0b0101 keeps a
        // dragon with 0b0100 but not one with 0b0010.
        var dragons = ToolHelper.Reduce(_items.Values.OfType<DragonObjectModel>().ToList(),
            (acc, d) =>
                {
                    if (elements <= 0)
                    {
                        acc.Add(d);
                        return acc;
                    }
                    if ((d.Definition.ElementTypes & elements) != 0)
                    {
                        acc.Add(d);
                        return acc;
                    }
                    return acc;
                }, result);
        return dragons;
    }

    public bool DoWeOwnDragonsOfElements(int elements)
    {
        var all = _items.Values.OfType<DragonObjectModel>().ToList();

        // Unlike AllOwnedDragonsOfElements, elements 0 matches no dragon here, because x & 0 is
        // always 0.
        return all.Exists(dragon => ((dragon.Definition.ElementTypes & elements) != 0));
    }

    public IEnumerable<T> GetObjects<T>(Predicate<T> filter = null, string archipelagoId = null) where T : IObjectModel
    {
        // Lazy: the filter and the archipelago check run when the caller enumerates, against
        // _items as it is at that moment. With archipelagoId set, only items the archipelagos
        // index lists under it remain.
        var all = _items.Values.OfType<T>().Where(obj => (filter == null || filter(obj)));
        return all.Where((a)=> { return archipelagoId == null || Use<IDataCenter>().ArchipelagosIndex.HasItem(archipelagoId, a.ItemId); });
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // Only "map.*" paths are accepted and anything else throws; unrecognised second segments
        // fall through the switch silently.
        if (splitPropertyName[0] != "map")
        {
            throw new Exception("GameObjectsPool received unfamiliar event (" + splitPropertyName[0] + ")!");
        }

        switch (splitPropertyName[1])
        {
            case "dragons":
            case "crops":
            case "islands":
            case "items":
                HandleItem(splitPropertyName, propertyValue);
                break;
            case "item_type_index":
                HandleItemTypeIndex(splitPropertyName, propertyValue);
                break;
        }
    }

    private void HandleItemTypeIndex(string[] splitPropertyName, AJSValue propertyValue)
    {
        // At the two-segment path "map.item_type_index", a null value discards the whole index and
        // any other value is ignored. Three-segment paths are also ignored.
        if (splitPropertyName.Length == 2)
        {
            if (propertyValue.IsNull)
            {
                // 'map.item_type_index = null' is to clear all indexes
                _typeHash = new Dictionary<string, List<int>>();
            }
            return;
        }

        if (splitPropertyName.Length < 4)
        {
            return;
        }

        // Expected path: map.item_type_index.<typeId>.<itemId>; Convert.ToInt32 throws on a
        // non-numeric id.
        var typeId = splitPropertyName[2];
        var itemId = Convert.ToInt32(splitPropertyName[3]);

        // A null or false value removes one occurrence of the id, and any other value (for example
        // true) appends it. Removing an absent id does nothing, but OnItemsChange still fires.
        if (propertyValue.IsNull || (propertyValue.IsBool && !propertyValue.AsBool))
        {
            if (_typeHash.ContainsKey(typeId))
            {
                if (_typeHash[typeId].Contains(itemId))
                {
                    _typeHash[typeId].Remove(itemId);
                }
            }
        }
        else
        {
            if (!_typeHash.ContainsKey(typeId))
            {
                _typeHash[typeId] = new List<int>();
            }
            _typeHash[typeId].Add(itemId);
        }

        if (OnItemsChange != null)
        {
            OnItemsChange(typeId);
        }
    }

    private bool VerifyPropertyTrunk(string[] splitPropertyName)
    {
        // Only map.<collection>.<itemId> paths carry whole items; deeper property paths are
        // ignored here.
        return splitPropertyName.Length == 3;
    }

    private bool VerifyValue(AJSValue propertyValue)
    {
        // A missing type_id is logged as a possible corruption, while a missing item_id is
        // rejected without a log.
        if (!propertyValue.HasProperty("type_id"))
        {
            DebugLogs.D.LogError("SharedLogic", "item has no type id. Might be corrupted object");
            return false;
        }

        if (!propertyValue.HasProperty("item_id"))
        {
            return false;
        }

        return true;
    }

    private void HandleItem(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (!VerifyPropertyTrunk(splitPropertyName))
        {
            return;
        }

        // A null payload deletes by the id in the path. Otherwise the payload's own item_id is
        // used, and the path id is not compared with it.
        if (propertyValue.IsNull)
        {
            RemoveItem(splitPropertyName);
        }
        else if (VerifyValue(propertyValue))
        {
            CreateOrUpdateItem(propertyValue);
        }
    }

    private void RemoveItem(string[] splitPropertyName)
    {
        // An unloaded id gives a null model, which RemoveModel ignores.
        var itemId = Convert.ToInt32(splitPropertyName[2]);
        IObjectModel model = GetObjectModel(itemId);
        RemoveModel(model);
    }

    private void CreateOrUpdateItem(AJSValue propertyValue)
    {
        var itemId = propertyValue["item_id"].AsInt;
        var typeId = propertyValue["type_id"].AsString;
        // Looked up on updates too, where it is only used by the error log below.
        BaseDefinition definition = Use<IDataCenter>().Definitions.GetDefinition(typeId);

        IObjectModel model;
        // update property
        if (_items.TryGetValue(itemId, out model))
        {
            // Existing models re-parse in place; the payload's type_id is not compared with the
            // model's current type.
            model.Parse(propertyValue);
        }
        // create model
        else
        {
            // A definition that is some other BaseDefinition subclass makes this cast throw.
            model = Use<IObjectModelFactory>().Create((ObjectDefinition)definition, propertyValue);
            // Keyed by the model's own id; if the factory returned null, nothing is added and the
            // null check below reports it.
            if (model != null)
                _items.Add(model.ItemId, model);
        }

        if (model == null)
        {
            DebugLogs.D.LogError("Common", "HandleItem. model == null. definition: " + definition + " typeid: " + typeId);
            return;
        }

        INameable nameable = model as INameable;
        if (nameable != null)
        {
            // Runs on every create and every update, so repeated updates of one model call UseName
            // again with the same name.
            Use<INameGenerator>().UseName(nameable.Name);
        }

        if (OnObjectCreated != null)
        {
            // Raised for updates as well as creations.
            OnObjectCreated(new GameModelEvent(model));
        }

    }

    private void RemoveModel(IObjectModel model)
    {
        if (model == null)
        {
            return;
        }

        INameable nameable = model as INameable;
        if (nameable != null)
        {
            Use<INameGenerator>().ReleaseName(nameable.Name);
        }

        if (OnObjectRemoved != null)
        {
            OnObjectRemoved(new GameModelEvent(model));
        }

        // The name release and event come before Destroy and removal, so listeners still find the
        // model in the pool while handling OnObjectRemoved.
        model.Destroy();
        // Index entries in _typeHash are left alone; they change only through item_type_index
        // events.
        _items.Remove(model.ItemId);
    }

    public void SetServices(IServiceContainer container)
    {
    }
}
