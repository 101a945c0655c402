/*
 * Keeps the forge's stored armors and amulets, keyed by the index in their context path, in step
 * with changes sent under forge_storage. A whole-storage value adds each listed item, an items.N
 * path adds, replaces or removes one item, and deeper paths are passed to the item itself. Any
 * handled change sets a flag; the dispatcher's Changing event resets it, and its Changed event
 * turns it into one ModelChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Хранилище предметов в кузнице
/// </summary>
public class ForgeStorageModel: AContextEventHandler, IDataCenterModel
{
    public event Action ModelChanged;
    public event Action<ForgeStorageItemModel> ItemAdded;
    public event Action<ForgeStorageItemModel> ItemRemoved;

    private bool _modelChanged;
    private readonly Dictionary<int, ForgeStorageItemModel> _storage = new Dictionary<int, ForgeStorageItemModel>();

    public ForgeStorageModel(IServiceContainer container): base(container)
    {
        Use<IContextEventDispatcher>().Changing += ChangeStarted;
        Use<IContextEventDispatcher>().Changed += Changed;        
    }

    public Dictionary<int, ForgeStorageItemModel> Items { get { return _storage; } }

    private void ChangeStarted()
    {
        _modelChanged = false;
    }

    private void Changed()
    {
        if (ModelChanged == null || !_modelChanged)
            return;
        ModelChanged();
    }

    /// <summary>
    /// Обработчик событий изменения модели. 
    /// </summary>
    /// <param name="splitPropertyName">Информация о свойстве</param>
    /// <param name="propertyValue">Данные по событию изменения модели</param>
    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // Paths must start with forge_storage; anything else throws before any state changes.
        if (splitPropertyName[0] != "forge_storage")
            throw new Exception("Invalid property prefix "+ splitPropertyName[0]);
        if (splitPropertyName.Length == 1)
        {
            // A full value is added on top of the current contents without clearing first, so
            // items absent from it stay stored.
            Parse(propertyValue);
        }
        else if (splitPropertyName.Length == 3 && splitPropertyName[1] == "items")
        {
            // For example, forge_storage.items.5 targets key 5; a non-numeric segment makes
            // int.Parse throw.
            var index = int.Parse(splitPropertyName[2]);
            if (propertyValue.IsNull)
            {
                RemoveItem(index);
            }
            else
            {
                AddItem(index, propertyValue);
            }
        }
        else if (splitPropertyName.Length >= 4 && splitPropertyName[1] == "items")
        {
            // Changes inside an item, such as a path under forge_storage.items.5, go to that item
            // with the full path; unknown ids are ignored.
            var id = int.Parse(splitPropertyName[2]);
            if (_storage.ContainsKey(id))
            {
                var item = _storage[id];
                item.HandleContextEvent(splitPropertyName, propertyValue);
            }
        }
        // Set on every call, including paths that matched no branch.
        _modelChanged = true;
    }

    private void AddItem(int itemId, AJSValue value)
    {
        // An existing key is replaced, so listeners get ItemRemoved for the old item and then
        // ItemAdded for the new one.
        if (_storage.ContainsKey(itemId))
            RemoveItem(itemId);
        var newItem = ParseItem(value);
        _storage[itemId] = newItem;
        _modelChanged = true;
        if (ItemAdded != null)
            ItemAdded(newItem);
        
    }

    public int GetCountOfItems<T>() where T: ForgeStorageItemModel
    {
        // Counts by runtime type; for example, GetCountOfItems<ArmorModel>() counts only armors.
        return Items.Count(a => a.Value is T);
    }

    private void RemoveItem(int itemId)
    {
        // Removing a key that is not stored throws.
        if (!_storage.ContainsKey(itemId))
            throw new Exception("Tried to remove nonexistent forge storage item "+itemId);
        var model = _storage[itemId];
        _storage.Remove(itemId);
        _modelChanged = true;
        if (ItemRemoved != null)
            ItemRemoved(model);
    }

    /// <summary>
    /// Карта места для брони полна?
    /// </summary>
    public bool IsFull()
    {
        // Full once the item count reaches the forge capacity from shared logic; for example, 10
        // items with a capacity of 10 is full.
        return Items.Count >= Use<SharedLogicQuery>().Armors.GetForgeCapacity();
    }

    private ForgeStorageItemModel ParseItem(AJSValue value)
    {
        // item_type picks the concrete model; any other type throws.
        var type = value["item_type"].AsString;
        switch (type)
        {
            case "armor":
                return new ArmorModel(value, Container);
            case "amulet":
                return new AmuletModel(value, Container);
                
            default:
                throw new Exception("Unknown forge storage item type: " + type);
        }
    }

    private void Parse(AJSValue value)
    {
        // Without an items property, nothing is added.
        if (!value.HasProperty("items")) return;
        var items = value["items"];
        foreach (var id in items.GetPropertyNames())
        {
            // The property name becomes the storage key, which is not necessarily the item's
            // item_id.
            AddItem(int.Parse(id), items[id]);
        }
    }

    public void Clear()
    {
        // Empties storage without raising ItemRemoved, but still marks the model changed.
        _storage.Clear();
        _modelChanged = true;
    }
}
