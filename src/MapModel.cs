/*
 * Client-side store of map objects, fed by context events under the "map" path. It keeps two
 * structures that are filled independently. The first maps item id to model and is updated from
 * "items" events, which create models through the injected factory. The second maps type id to
 * item ids and is updated from "item_type_index" events; the counting queries read it. Creation
 * events fire only for items in the navigation service's current archipelago, plus dragon-quest
 * obstacles. ResendEventsForViewFactory replays those creation events for models already held.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JsonFx.Json;


public class MapModel : AContextEventHandler, IMapModel
{
    /// <summary>
    /// Required definitions used to resolve type ids into map object definitions and map item type
    /// groups.
    /// </summary>
    private readonly Definitions mDefs;
    private readonly ArchipelagosIndexModel mArchipelagosIndex;

    [Inject]
    private INavigationService _navigationService;
    [Inject]
    private IMapFactory _mapFactory;

    /// <summary>
    /// Models keyed by the model's ItemId. Only "items" events add to or remove from this map.
    /// </summary>
    private Dictionary<int, MapObjectModel> mItems = new Dictionary<int, MapObjectModel>();
    /// <summary>
    /// Type id to item ids, kept only from "item_type_index" events. A type whose last id is
    /// removed is dropped entirely, so no empty lists are left behind.
    /// </summary>
    private Dictionary<string, List<int>> mTypeHash = new Dictionary<string, List<int>>();

    /// <summary>
    /// Only the definitions are null-checked. The archipelago index is stored as given.
    /// </summary>
    public MapModel(Definitions _defs, ArchipelagosIndexModel _archipelagosIndex)
    {
        if (_defs == null)
        {
            throw new ArgumentNullException("_defs");
        }
        mDefs = _defs;
        mArchipelagosIndex = _archipelagosIndex;
    }

    public event Action<GameModelEvent> OnObjectCreated;
    public event Action<GameModelEvent> OnObjectRemoved;

    #region implemented abstract members of AContextEventHandler

    /// <summary>
    /// Returns a fresh array of keys, so callers can modify the map while iterating the result.
    /// </summary>
    public int[] Items
    {
        get
        {
            int[] items = new int[mItems.Count];
            mItems.Keys.CopyTo(items, 0);
            return items;
        }
    }

    /// <summary>
    /// splitPropertyName is a path such as map/item_type_index/&lt;type&gt;/&lt;id&gt; or
    /// map/items/&lt;id&gt;. Any root other than "map" throws. An unknown second segment is
    /// ignored.
    /// </summary>
    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName[0] != "map")
        {
            throw new Exception("MapModel received unfamiliar event (" + splitPropertyName[0] + ")!");
        }

        switch (splitPropertyName[1])
        {
            case ("item_type_index"):
                // A null at the index root resets the whole type index. A non-null root value is
                // ignored.
                if (splitPropertyName.Length == 2)
                {
                    if (propertyValue.IsNull)
                    {
                        mTypeHash = new Dictionary<string, List<int>>();
                    }
                }
                else if (splitPropertyName.Length == 4)
                {
                    string itemTypeId = splitPropertyName[2];
                    // int.Parse throws if the last segment is not numeric.
                    int itemId = int.Parse(splitPropertyName[3]);

                    // Null or false removes the entry and true adds it. Any other value type is
                    // ignored. Example: type "forge" holding [5]; removing 5 leaves an empty list,
                    // so the key is dropped and NumObjectsOfType("forge") returns 0.
                    if (propertyValue.IsNull || (propertyValue.IsBool && !propertyValue.AsBool))
                    {
                        //Removing an item
                        if (!mTypeHash.ContainsKey(itemTypeId))
                        {
                            throw new Exception("Unable to remove item with id \"" + itemId + "\" and type_id \"" + itemTypeId + "\" from item_type_index: item not found");
                        }

                        if (mTypeHash[itemTypeId].Contains(itemId))
                        {
                            mTypeHash[itemTypeId].Remove(itemId);
                        }
                        else
                        {
                            throw new Exception("Unable to remove item with id \"" + itemId + "\" and type_id \"" + itemTypeId + "\" from item_type_index: item not found");
                        }

                        if (mTypeHash[itemTypeId].Count == 0)
                        {
                            mTypeHash.Remove(itemTypeId);
                        }
                    }
                    else if (propertyValue.IsBool && propertyValue.AsBool)
                    {
                        //Adding an item
                        if (!mTypeHash.ContainsKey(itemTypeId))
                        {
                            mTypeHash[itemTypeId] = new List<int>();
                        }

                        // Adding an id that is already indexed for the type throws rather than
                        // being ignored.
                        if (!mTypeHash[itemTypeId].Contains(itemId))
                        {
                            mTypeHash[itemTypeId].Add(itemId);
                        }
                        else
                        {
                            throw new Exception("Item with id \"" + itemId + "\" and type_id \"" + itemTypeId + "\" already exists in item_type_index");
                        }
                    }
                }
                break;
            case ("items"):
                // Only whole-item events of the form map/items/<id> are handled here. Deeper
                // property paths are skipped.
                if (splitPropertyName.Length != 3)
                {
                    break;
                }

                if (propertyValue.IsNull)
                {
                    // remove item
                    int id = Convert.ToInt32(splitPropertyName[2]);
                    RemoveItem(id);
                }
                else
                {
                    // item_id is read before the type_id check. It is the id used for the
                    // archipelago lookup below, while the map key comes from the created model's
                    // ItemId.
                    int archipelagoItemId = propertyValue["item_id"].AsInt;

                    // add/update item
                    if (!propertyValue.HasProperty("type_id"))
                    {
                        DebugLogs.D.LogError("Map item with id \"" + splitPropertyName[2] + "\" has no type id. Might be corrupted object.");
                        return;
                    }
                    string typeId = propertyValue["type_id"].AsString;
                    MapObjectModel model = _mapFactory.CreateModel(mDefs.GetDefinition<MapObjectDefinition>(typeId), propertyValue);
                    // Dictionary.Add throws if a model with this ItemId is already stored, so a
                    // second non-null event for a stored item throws instead of updating it.
                    mItems.Add(model.ItemId, model);

                    // The model is stored even when it is outside the current archipelago. Only
                    // the creation event is withheld.
                    bool isAddedToArchipelago = mArchipelagosIndex.HasItem(_navigationService.CurrentArchipelago, archipelagoItemId);
                    if (isAddedToArchipelago || model is DragonQuestObstacleMapObjectModel)
                    {
                        if (OnObjectCreated != null)
                        {
                            OnObjectCreated(new GameModelEvent(model.ItemId));
                        }
                    }
                }
                break;
        }
    }

    public void ResendEventsForViewFactory()
    {
        //Send OnObjectCreated events for all items
        foreach (MapObjectModel objectModel in mItems.Values)
        {
            // Like the live path this skips items outside the current archipelago, except
            // dragon-quest obstacles, but it throws if nobody is subscribed.
            if (mArchipelagosIndex.HasItem(_navigationService.CurrentArchipelago, objectModel.ItemId) || objectModel is DragonQuestObstacleMapObjectModel)
            {
                // Unlike the live path, the archipelago check here uses the model's ItemId rather
                // than the item_id property.
                OnObjectCreated(new GameModelEvent(objectModel.ItemId));
            }
        }
    }

    #endregion

    private void RemoveItem(int id)
    {
        // remove item from local model
        MapObjectModel modelToRemove = null;
        if (mItems.ContainsKey(id))
        {
            modelToRemove = mItems[id];
        }
        if (modelToRemove == null)
        {
            //Tap and activate will currently create an instance of RemoveEvent for an item not linked to the current
            //archipelago so there may be no model in IGameObjectsModel
            return;
        }

        // The removal event fires before Destroy and before removal from the map, so handlers can
        // still fetch the model through GetObjectModel.
        if (OnObjectRemoved != null)
        {
            OnObjectRemoved(new GameModelEvent(modelToRemove.ItemId));
        }
        modelToRemove.Destroy();
        mItems.Remove(id);
    }

    /// <summary>
    /// A missing id logs an error and returns null rather than throwing.
    /// </summary>
    public MapObjectModel GetObjectModel(int id)
    {
        if (mItems.ContainsKey(id))
        {
            return mItems[id];
        }
        else
        {
            DebugLogs.D.LogError("key " + id + " not found in MapModel.mItems");
            return null;
        }
    }

    public int? GetForgeId()
    {
        // Asks the shared logic for a forge item in one of the listed states, and returns null
        // when none matches.
        return SharedLogicQuery.Map.GetItemByTypeAndState("forge", new int[]
        {
            2,
            3,
            4,
            5,
        });
    }

    public int? GetSmelteryId()
    {
        return SharedLogicQuery.Map.GetItemByTypeAndState("smeltery", new int[]
        {
            2,
            3,
            4,
            5,
        });
    }

    public ForgeMapObjectModel GetForge()
    {
        int? forgeId = GetForgeId();
        if (forgeId != null)
        {
            // The cast throws if the found model is of another type. If the id is not stored,
            // GetObjectModel returns null and the cast also yields null.
            return (ForgeMapObjectModel)GetObjectModel(forgeId.Value);
        }
        return null;
    }

    public SmelteryMapObjectModel GetSmeltery()
    {
        int? smelteryId = GetSmelteryId();
        if (smelteryId != null)
        {
            return (SmelteryMapObjectModel)GetObjectModel(smelteryId.Value);
        }
        return null;
    }

    public bool HasItem(int id)
    {
        return mItems.ContainsKey(id);
    }

    /// <summary>
    /// Counts come from the type index, not from the stored models, so they reflect
    /// "item_type_index" events only.
    /// </summary>
    public int NumObjectsOfType(string typeId)
    {
        return mTypeHash.ContainsKey(typeId) ? mTypeHash[typeId].Count : 0;
    }

    /// <summary>
    /// Throws when typeId has no map object definition, and returns -1 when it has no map item
    /// type. Otherwise it sums over every type in the group. Example: a group of types a and b with
    /// 2 and 1 indexed ids returns 3.
    /// </summary>
    public int NumObjectsOfMapType(string typeId)
    {
        MapObjectDefinition def = mDefs.GetDefinition<MapObjectDefinition>(typeId);
        if (def == null)
        {
            throw new Exception("Can count map type for MapObjects only");
        }
        string mapItemType = def.MapItemType;
        if (string.IsNullOrEmpty(mapItemType))
        {
            return -1;
        }
        int result = 0;
        foreach (string itemTypeId in mDefs.MapItemTypes[mapItemType])
        {
            result += NumObjectsOfType(itemTypeId);
        }
        return result;
    }

    /// <summary>
    /// Concatenates the indexed ids of each type in the group, in the group's order. Types with
    /// nothing indexed add nothing.
    /// </summary>
    public List<int> GetMapObjectsOfMapItemType(string mapTypeId)
    {
        var result = new List<int>();
        foreach (string itemTypeId in mDefs.MapItemTypes[mapTypeId])
        {
            if (mTypeHash.ContainsKey(itemTypeId))
            {
                result.AddRange(mTypeHash[itemTypeId]);
            }
        }
        return result;
    }

    public bool IsMapItemType(string arg)
    {
        return mDefs.MapItemTypes.ContainsKey(arg);
    }

    /// <summary>
    /// The result is lazily evaluated, so the archipelago filter runs against the index as it
    /// stands when the caller enumerates, not when this method is called.
    /// </summary>
    public IEnumerable<T> GetObjects<T>(string archipelago = null) where T : MapObjectModel
    {
        IEnumerable<T> result = mItems.Values.OfType<T>();
        if (!string.IsNullOrEmpty(archipelago))
        {
            return result.Where(x => mArchipelagosIndex.HasItem(archipelago, x.ItemId));
        }
        return result;
    }

    /// <summary>
    /// Fixed size for every map cell.
    /// </summary>
    public int CellSize
    {
        get { return 40; }
    }

    public void SetServices(IServiceContainer container)
    {

    }
}
