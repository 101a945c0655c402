/*
 * Keeps the live dragon, crop and island models keyed by item id, creating or dropping them as
 * context events for paths under "map" arrive. HandleContextEvent routes each path by its second
 * segment: a non-null value is turned into a model by the factory and stored, and a null value
 * removes the model whose id is the third segment. A separate type index, filled only by
 * "item_type_index" events, maps type ids to item ids and backs the type lookups and the Islands
 * query. Additions are announced through OnObjectCreated, or OnIslandCreated for islands that are
 * not visible, and removals through OnObjectRemoved. A dragon's name stays reserved in the name
 * generator while its model exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class GameObjectsModel : AContextEventHandler, IGameObjectsModel
{
    private readonly Definitions _defs;
    private readonly ObjectModelFactory _factory;
    private readonly NameGenerator _nameGenerator;
    private readonly IWorldBoundsModel _worldBoundsModel;
    /// <summary>
    /// Every stored model is keyed by its ItemId. The create handlers refuse an id that is already
    /// present, so Dictionary.Add does not throw on a repeated create event.
    /// </summary>
    private readonly Dictionary<int, IObjectModel> _items = new Dictionary<int, IObjectModel>();
    public NameGenerator Names { get { return _nameGenerator; } }

    /// <summary>
    /// Maps type id to a set of item ids. The bool is only ever set to true, and a removal deletes
    /// the entry instead of storing false. This index is updated apart from _items, so it can list
    /// ids that have no model here.
    /// </summary>
    private Dictionary<string, Dictionary<int, bool>> _typeHash = new Dictionary<string, Dictionary<int, bool>>();

    public event Action<GameModelEvent> OnObjectCreated;
    public event Action<GameModelEvent> OnObjectRemoved;
    public event Action<GameModelEvent> OnIslandCreated;

    /// <summary>
    /// Returns a new list built on each call, so callers may change it without affecting the model.
    /// </summary>
    public List<IObjectModel> Items
    {
        get
        {
            return _items.Values.ToList();
        }
    }

    /// <summary>
    /// Only dragons with StateId above 1 that are not reward dragons are counted.
    /// </summary>
    public DragonObjectModel[] Dragons
    {
        get
        {
            return GetObjects<DragonObjectModel>(x => x.StateId > 1 && !x.IsRewardDragon).ToArray();
        }
    }

    /// <summary>
    /// Walks the island definitions in order and looks only at the first indexed item of each
    /// island type. It includes that item when its model is an island in state 2.
    /// </summary>
    public IslandObjectModel[] Islands
    {
        get
        {
            List<IslandObjectModel> arr = new List<IslandObjectModel>();
            foreach (var island in _defs.Islands)
            {
                if (HasItemOfType(island.TypeId))
                {
                    // Index 0 is the first key in the type index's enumeration order, so any later
                    // items of the same island type are ignored.
                    var model = GetObjectModel(GetItemsIdByType(island.TypeId)[0]) as IslandObjectModel;
                    if (model != null && model.StateId == 2)
                    {
                        arr.Add(model);
                    }
                }
            }
            return arr.ToArray();
        }
    }

    /// <summary>
    /// Unlike Dragons, reward dragons are included here when their definition can fight and their
    /// StateId is above 1.
    /// </summary>
    public DragonObjectModel[] BattleDragons
    {
        get
        {
            List<DragonObjectModel> arr = new List<DragonObjectModel>();
            foreach (DragonObjectModel dragon in _items.Values.OfType<DragonObjectModel>())
            {
                if (dragon.StateId > 1 && dragon.Definition.CanFight)
                {
                    arr.Add(dragon);
                }
            }
            return arr.ToArray();
        }
    }

    public GameObjectsModel(Definitions defs, ObjectModelFactory factory, IWorldBoundsModel worldBoundsModel)
    {
        _defs = defs;
        _factory = factory;
        _nameGenerator = new NameGenerator(defs);
        _worldBoundsModel = worldBoundsModel;
    }

    /// <summary>
    /// Returns null for an unknown id rather than throwing, and RemoveModel relies on that.
    /// </summary>
    public IObjectModel GetObjectModel(int id)
    {
        if (!_items.ContainsKey(id))
        {
            return null;
        }
        return _items[id];
    }

    /* used to sync GameObject models to existing GameObject views in a scene*/
    public void ResendEventsForViewFactory()
    {
        // send events to create view for already created models
        foreach (IObjectModel objectModel in _items.Values)
        {
            // Raises the creation event again for every model already held, so views can be built
            // for models that existed before a listener subscribed.
            OnObjectCreated(new GameModelEvent(objectModel.ItemId));
        }
    }

    /// <summary>
    /// True when the type has at least one indexed item id. Because flags are only ever true, this
    /// amounts to a non-empty entry.
    /// </summary>
    public bool HasItemOfType(string typeId)
    {
        if (!_typeHash.ContainsKey(typeId))
        {
            return false;
        }

        foreach (bool flag in _typeHash[typeId].Values)
        {
            if (flag == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns a new list that is empty for an unknown type. The ids come from the type index, not
    /// from _items.
    /// </summary>
    public List<int> GetItemsIdByType(string typeId)
    {
        List<int> arr = new List<int>();
        if (!_typeHash.ContainsKey(typeId))
        {
            return arr;
        }

        foreach (int id in _typeHash[typeId].Keys)
        {
            arr.Add(id);
        }

        return arr;
    }

    /// <summary>
    /// Performs a linear scan over every type's ids. It throws rather than returning null when the
    /// id is in no type, and the first matching type wins.
    /// </summary>
    public string GetItemTypeById(int itemId)
    {
        foreach (KeyValuePair<string, Dictionary<int, bool>> pair in _typeHash)
        {
            foreach (KeyValuePair<int, bool> item in pair.Value)
            {
                if (item.Key == itemId)
                {
                    return pair.Key;
                }
            }
        }
        throw new Exception("Item with specified id not found!");
    }

    /// <summary>
    /// When elements is zero or negative, the lambda adds every dragon. Otherwise it keeps a dragon
    /// when its ElementTypes bitmask shares a bit with elements. For example, elements 5 (bits 1
    /// and 4) keeps a dragon with ElementTypes 4, because 4 &amp; 5 = 4.
    /// </summary>
    public List<DragonObjectModel> AllOwnedDragonsOfElements(int elements)
    {
        var init = new List<DragonObjectModel>();
        var result = ToolHelper.Reduce(_items.Values.OfType<DragonObjectModel>(), (acc, d) =>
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
        }, init);
        return result;
    }

    /// <summary>
    /// Unlike AllOwnedDragonsOfElements there is no zero shortcut here. With elements 0 the
    /// predicate's bitwise AND is always 0, so no dragon matches.
    /// </summary>
    public bool DoWeOwnDragonsOfElements(int elements)
    {
        var owned = _items.Values.OfType<DragonObjectModel>();
        var hasDragon = ToolHelper.Exists(owned, dragon => (dragon.Definition.ElementTypes & elements) != 0);
        return hasDragon;
    }

    /// <summary>
    /// This is a deferred LINQ query, so it reads _items each time it is enumerated. A null filter
    /// yields every model of type T.
    /// </summary>
    public IEnumerable<T> GetObjects<T>(Predicate<T> filter = null) where T : IObjectModel
    {
        return _items.Values.OfType<T>().Where(obj => filter == null || filter(obj));
    }

    /// <summary>
    /// The first path segment must be "map" or this throws. A second segment outside the four
    /// handled names is silently ignored.
    /// </summary>
    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName[0] != "map")
        {
            throw new Exception("GameObjectsModel received unfamiliar event (" + splitPropertyName[0] + ")!");
        }

        switch (splitPropertyName[1])
        {
            case "dragons":
                {
                    HandleDragons(splitPropertyName, propertyValue);
                }
                break;
            case "crops":
                {
                    HandleCrops(splitPropertyName, propertyValue);
                }
                break;
            case "islands":
                {
                    HandleIslands(splitPropertyName, propertyValue);
                }
                break;
            case "item_type_index":
                {
                    HandleItemTypeIndex(splitPropertyName, propertyValue);
                }
                break;
        }
    }

    /// <summary>
    /// A two-segment path with a null value discards the whole index. Four or more segments add or
    /// remove one type/item pair, and other shapes are ignored.
    /// </summary>
    private void HandleItemTypeIndex(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length == 2)
        {
            if (propertyValue.IsNull)
            {
                _typeHash = new Dictionary<string, Dictionary<int, bool>>();
            }
        }
        else if (splitPropertyName.Length >= 4)
        {
            string typeId = splitPropertyName[2];
            // A non-numeric fourth segment makes Convert.ToInt32 throw a FormatException.
            int itemId = Convert.ToInt32(splitPropertyName[3]);
            if (!propertyValue.IsNull)
            {
                if (!_typeHash.ContainsKey(typeId))
                {
                    _typeHash[typeId] = new Dictionary<int, bool>();
                }

                _typeHash[typeId][itemId] = true;
            }
            else
            {
                if (_typeHash.ContainsKey(typeId) && _typeHash[typeId].ContainsKey(itemId))
                {
                    _typeHash[typeId].Remove(itemId);
                }
            }
        }
    }

    /// <summary>
    /// Only three-segment paths such as map.islands.&lt;id&gt; are handled. Islands check type_id
    /// and item_id before asking the factory for a model.
    /// </summary>
    private void HandleIslands(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length != 3)
        {
            return;
        }
        if (!propertyValue.IsNull)
        {

            if (!propertyValue.HasProperty("type_id"))
            {
                DebugLogs.D.LogError("Island has no type id. Might be corrupted object");
                return;
            }

            // Rejects both a missing item_id and an id already in _items. The shared log message
            // therefore reports either case as a duplicate.
            if (!IsItemIdVaild(propertyValue))
            {
                DebugLogs.D.LogError("Duplicated island id");
                return;
            }

            string typeId = propertyValue["type_id"].AsString;
            IslandDefinition definition = _defs.GetDefinition<IslandDefinition>(typeId);

            IslandObjectModel model = _factory.Create(definition, propertyValue) as IslandObjectModel;
            if (model == null)
            {
                DebugLogs.D.LogError("HandleIslands. model == null. definition: " + definition + " typeid: " + typeId);
                return;
            }


            _items.Add(model.ItemId, model);

            // Invisible islands raise only OnIslandCreated. They get no OnObjectCreated and no
            // world-bounds hookup.
            if (!model.IsVisible)
            {
                if (OnIslandCreated != null)
                {
                    OnIslandCreated(new GameModelEvent(model.ItemId));
                }
            }
            else
            {
                // The world bounds model is subscribed to later state changes, and an island
                // already in state 2 is reported to it immediately.
                model.OnStateIdChanged += _worldBoundsModel.OnIslandSummoned;

                if (model.StateId == 2)
                {
                    _worldBoundsModel.NewIslandAddedToMap(model);
                }

                if (OnObjectCreated != null)
                {
                    OnObjectCreated(new GameModelEvent(model.ItemId));
                }
            }
        }
        else
        {
            // On removal the model is looked up by the path id, not by the value. RemoveModel
            // ignores an unknown id.
            int objectModelId = Convert.ToInt32(splitPropertyName[2]);
            var model = GetObjectModel(objectModelId);
            RemoveModel(model);
        }
    }

    /// <summary>
    /// Follows the same pattern as HandleDragons, but with no name bookkeeping and with a removal
    /// that accepts any model type.
    /// </summary>
    private void HandleCrops(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length != 3)
        {
            return;
        }
        if (!propertyValue.IsNull)
        {
            if (!propertyValue.HasProperty("type_id"))
            {
                DebugLogs.D.LogError("Crop has no type_id. Might be corrupted object");
                return;
            }

            if (!propertyValue.HasProperty("item_id"))
            {
                DebugLogs.D.LogError("Crop has no item_id. Might be corrupted object");
                return;
            }

            int checkId = propertyValue["item_id"].AsInt;

            // A repeated item_id is logged and dropped, which keeps _items.Add from throwing.
            if (_items.ContainsKey(checkId))
            {
                DebugLogs.D.LogError("Wrong crop item_id \"" + checkId + "\": such id already exists in map.items");
                return;
            }

            string typeId = propertyValue["type_id"].AsString;
            CropDefinition definition = _defs.GetDefinition<CropDefinition>(typeId);


            CropObjectModel model = _factory.Create(definition, propertyValue) as CropObjectModel;
            if (model == null)
            {
                DebugLogs.D.LogError("HandleCrops. model == null. definition: " + definition + " typeid: " + typeId);
                return;
            }
            _items.Add(model.ItemId, model);

            if (OnObjectCreated != null)
            {
                OnObjectCreated(new GameModelEvent(model.ItemId));
            }
        }
        else
        {
            int objectModelId = Convert.ToInt32(splitPropertyName[2]);
            var model = GetObjectModel(objectModelId);
            RemoveModel(model);
        }
    }

    /// <summary>
    /// Handles only three-segment paths of the form map.dragons.&lt;id&gt;. It creates the dragon
    /// model for a non-null value and removes it for a null one.
    /// </summary>
    private void HandleDragons(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length != 3)
        {
            return;
        }
        if (!propertyValue.IsNull)
        {
            if (!propertyValue.HasProperty("type_id"))
            {
                DebugLogs.D.LogError("Dragon has no type_id. Might be corrupted object");
                return;
            }

            if (!propertyValue.HasProperty("item_id"))
            {
                DebugLogs.D.LogError("Dragon has no item_id. Might be corrupted object");
                return;
            }

            int checkId = propertyValue["item_id"].AsInt;

            if (_items.ContainsKey(checkId))
            {
                DebugLogs.D.LogError("Wrong dragon item_id \"" + checkId + "\": such id already exists in map.items");
                return;
            }

            string typeId = propertyValue["type_id"].AsString;
            DragonDefinition definition = _defs.GetDefinition<DragonDefinition>(typeId);


            DragonObjectModel model = _factory.Create(definition, propertyValue) as DragonObjectModel;
            if (model == null)
            {
                DebugLogs.D.LogError("HandleDragons. model == null. definition: " + definition + " typeid: " + typeId);
                return;
            }
            _items.Add(model.ItemId, model);

            _nameGenerator.UseName(model.Name);

            if (OnObjectCreated != null)
            {
                OnObjectCreated(new GameModelEvent(model.ItemId));
            }
        }
        else
        {
            int objectModelId = Convert.ToInt32(splitPropertyName[2]);
            // The removal is skipped when the id is unknown or belongs to a non-dragon model, so
            // the name is released only for real dragons.
            var model = GetObjectModel(objectModelId) as DragonObjectModel;
            if (model == null)
            {
                return;
            }
            _nameGenerator.ReleaseName(model.Name);
            RemoveModel(model);
        }
    }

    /// <summary>
    /// Valid means the item_id is present and not yet used by any stored model.
    /// </summary>
    private bool IsItemIdVaild(AJSValue item)
    {
        if (!item.HasProperty("item_id"))
        {
            return false;
        }

        int itemId = item["item_id"].AsInt;

        if (_items.ContainsKey(itemId))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ignores a null model, which covers removal of an unknown id.
    /// </summary>
    private void RemoveModel(IObjectModel model)
    {
        if (model == null)
        {
            return;
        }

        int itemId = model.ItemId;
        // The removal event fires before Destroy and before the entry leaves _items, so handlers
        // can still find the model through GetObjectModel.
        if (OnObjectRemoved != null)
        {
            OnObjectRemoved(new GameModelEvent(itemId));
        }
        model.Destroy();

        _items.Remove(itemId);
    }

    public void SetServices(IServiceContainer container)
    {

    }
}
