/*
 * Keeps one AdModel per ad zone, built from the values the context dispatcher delivers under
 * player.unity_ads, and exposes filtered views of them. HandleContextEvent either parses a whole
 * hash of zones or adds, updates or removes a single zone, raising ItemAdded, ItemUpdated or
 * ItemRemoved as it goes. Each such change sets a shared dirty flag. The dispatcher's Changing
 * event resets the flag, and its Changed event raises ModelChanged only if the flag was set in
 * between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.GameData.Definitions;
using CommonDefinition = Assets.Scripts.GameData.Definitions.CommonDefinition;
using Tools;
using Assets.Scripts.GameData;

/// <summary>
/// Отображение из jsonValue в концепции AdModel
/// </summary>
public class AdsModel : AContextEventHandler, IAdsModel, IDataCenterModel
{
    public event Action ModelChanged;
    public event Action<AdModel> ItemAdded;
    public event Action<AdModel> ItemRemoved;
    public event Action<AdModel> ItemUpdated;

    /// <summary>
    /// Set by add, update and remove, and cleared by the dispatcher's Changing event and by Clear;
    /// read only in Changed.
    /// </summary>
    private bool _modelChanged;
    private readonly Dictionary<string, AdModel> _items = new Dictionary<string, AdModel>();
	
    public List<AdModel> RealAds {
        get {
            return GetRewardedAdsByBonusType(CommonDefinition.AdRewardType.RealBalance);
        }
    }

    public List<AdModel> EnergyAds {
        get {
            return GetRewardedAdsByBonusType(CommonDefinition.AdRewardType.FightEnergy);
        }
    }

    public List<AdModel> FreeAds
    {
        get
        {
            return GetRewardedAdsByBonusType(CommonDefinition.AdRewardType.NoReward);
        }
    }

    public List<AdModel> MarketAds {
        get {
            // Keeps market items that are ad-based and have an available ad definition, then maps
            // each one to the model stored under that definition's TypeId. The dictionary indexer
            // throws if no zone was stored under that key, so zone ids and TypeIds have to match.
            var items = Use<IDataCenter>().Definitions.Market.Items.Where(p => p.IsAdsBased && p.AdDefinition.IsAvailable).Select(p => _items[p.AdDefinition.TypeId]).ToList();
            return items;
        }
    }

    private List<AdModel> GetRewardedAdsByBonusType(CommonDefinition.AdRewardType adRewardType)
    {
        // Scans every stored zone, so an unavailable definition hides a model without removing it;
        // returns a new list on each call, empty when nothing matches.
        List<AdModel> models = _items.Values.Where(p => p.AdDefinition.RewardType == adRewardType && p.AdDefinition.IsAvailable).ToList();
        return models;
    }

    public AdsModel(IServiceContainer container)
        : base(container)
    {
        _modelChanged = false;
        Use<IContextEventDispatcher>().Changing += ChangeStarted;
        Use<IContextEventDispatcher>().Changed += Changed;
    }

    private void ChangeStarted()
    {
        _modelChanged = false;
    }

    private void Changed()
    {
        // Skips the event when no one listens or when nothing changed since the last Changing.
        if (ModelChanged == null || !_modelChanged)
        {
            return;
        }

        ModelChanged();
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // A two-part path carries the whole hash of zones; the early return leaves the flag to
        // AddOrUpdateItem, so an empty hash marks nothing changed.
        if (splitPropertyName.Length == 2)
        {
            Parse(splitPropertyName, propertyValue);
            return;
        }
        else if (splitPropertyName.Length == 3)
        {
            // A three-part path names one zone in its last segment; a null value removes it, which
            // throws if the zone is unknown.
            var zoneId = splitPropertyName[2];
            if (propertyValue.IsNull)
            {
                RemoveItem(zoneId);
            }
            else
            {
                AddOrUpdateItem(zoneId, propertyValue);
            }
        }

        // Reached for three-part paths and for any other length; other lengths change nothing but
        // still mark the model changed.
        _modelChanged = true;
    }

    private void AddOrUpdateItem(string zoneId, AJSValue propertyValue)
    {
        AdModel model;

        // An existing model is reparsed in place, so references that listeners already hold stay
        // the same object.
        if (_items.TryGetValue(zoneId, out model))
        {
            model.HandleContextEvent(null, propertyValue);
            if (ItemUpdated != null)
                ItemUpdated(model);
        }
        else
        {
            // A new model is parsed before it is stored and announced, so ItemAdded handlers
            // receive it already filled.
            model = new AdModel(Container, zoneId);
            model.HandleContextEvent(null, propertyValue);
            _items[zoneId] = model;

            if (ItemAdded != null)
                ItemAdded(model);
        }        

        _modelChanged = true;
    }

    private void RemoveItem(string zoneId)
    {
        if (!_items.ContainsKey(zoneId))
            throw new Exception("Tried to remove nonexistent ads model! zoneId:" + zoneId);

        // The entry leaves the map before ItemRemoved fires and is disposed only afterwards, so
        // handlers see the collection without it but still receive a model that has not been
        // disposed.
        var model = _items[zoneId];
        _items.Remove(zoneId);
        _modelChanged = true;

        if (ItemRemoved != null)
            ItemRemoved(model);

        model.Dispose();
    }

    internal void Parse(string[] splitPropertyName, AJSValue hash)
    {
        foreach (var adZoneId in hash.GetPropertyNames()) 
            AddOrUpdateItem(adZoneId, hash[adZoneId]);
    }

    public Dictionary<string, AdModel> Items
    {
        get { return _items; }
    }

    public void Clear()
    {
        // Disposes every model and empties the map without raising ItemRemoved or ModelChanged.
        _items.Values.ForEach(p => p.Dispose());
        _items.Clear();
        _modelChanged = false;
    }
}
