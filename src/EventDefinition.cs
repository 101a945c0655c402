/*
 * Event definition parsed from a hash that holds a time window, a minimum level, an optional icon,
 * per-definition map item overrides and numeric action factors. The constructor always creates the
 * quest list, the override dictionary and the actions object, so they are non-null even when the
 * hash lacks those sections. IsActive combines the time window with the player level read from
 * Locator, and quests are attached afterwards through AddQuest without duplicates.
 */
using System.Collections.Generic;
using Assets.Scripts.GameData.Definitions;

public class EventDefinition : BaseDefinition, ITimeRanged
{
    /// <summary>
    /// Overrides for one affected map item definition; each nullable field stays null when the
    /// event hash lacks its key, so callers can tell "not overridden" apart from false or 0.
    /// </summary>
    public class MapItemOverrideDefinition {
        private readonly EventDefinition _eventDef;
        public string AffectedDef { get; private set; }

        public bool? Buyable;
        public CostDefinition BuyCost;
        public string TextId;
        public EventDefinition EventDef { get { return _eventDef; } }

        public int? MinAvailableLevel;

        public MapItemOverrideDefinition(EventDefinition eventDef, string affectedDef) {
            AffectedDef = affectedDef;
            _eventDef = eventDef;
        }
    }

    /// <summary>
    /// Each factor stays null unless the "actions" object sets it.
    /// </summary>
    public class ActionsDefinition {
        public ActionsDefinition() {

        }
        public double? OverFood { get; internal set; }
        public double? EnergyRecover { get; internal set; }
        public double? IncreasedMatures { get; internal set; }
        public double? FeedingDiscount { get; internal set; }
        public double? BattlePointsFactor { get; internal set; }
    }

    public class BuyCostValue {

        /// <summary>
        /// Visual representation of type. Used yet to check whether it is event offer or not.
        /// </summary>
        public Type CostType;
        public CostDefinition CostValue;
        public EventDefinition EventDef;
        public enum Type { Normal, Event }

    }



    public EventDefinition(string typeId,
                           AJSValue hash,
                           IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        // These three keys are required: the hash is dereferenced without a check.
        StartDate = hash["start_date"].AsNumber;
        ExpiresDate = hash["expires_date"].AsNumber;
        MinLevel = hash["min_level"].AsInt;

        if (hash.HasProperty("icon_id"))
        {
            IconId = hash["icon_id"].AsString;
        }

        Quests = new List<string>();
        MapItemOverrides = new Dictionary<string, MapItemOverrideDefinition>();
        Actions = new ActionsDefinition();

        if (hash.HasProperty("map_item_overrides"))
        {
            AJSValue rawMapItemOverrides = hash["map_item_overrides"];
            List<string> defs = rawMapItemOverrides.GetPropertyNames();

            foreach (string defName in defs)
            {
                AJSValue item = rawMapItemOverrides[defName];

                // A nested "buy_cost" is built through the definition generator with a null type
                // id.
                MapItemOverrideDefinition affectedDef = new MapItemOverrideDefinition(this, defName) {
                    Buyable = item.HasProperty("buyable") ? item["buyable"].AsBool : (bool?)null,
                    BuyCost = item.HasProperty("buy_cost") ? _defGenerator.GenerateDefinition<CostDefinition>(null, item["buy_cost"]) : null,
                    TextId = item.HasProperty("text_id") ? item["text_id"].AsString : null,
                    MinAvailableLevel = item.HasProperty("min_available_level") ? (int?)item["min_available_level"].AsInt : null,
                };

                // Keyed by the affected definition's name, the same string stored in AffectedDef.
                MapItemOverrides[defName] = affectedDef;
            }
        }
        // An "actions" value that is not an object is ignored, leaving every factor null.
        if (hash.HasProperty("actions") && hash["actions"].IsObject) {
            var _actionsHash = hash["actions"];
            if (_actionsHash.HasProperty("over_food")) {
                Actions.OverFood = _actionsHash.GetProperty("over_food").AsNumber;
            }
            if (_actionsHash.HasProperty("energy_recover")) {
                Actions.EnergyRecover = _actionsHash.GetProperty("energy_recover").AsNumber;
            }
            if (_actionsHash.HasProperty("increased_matures")) {
                Actions.IncreasedMatures = _actionsHash.GetProperty("increased_matures").AsNumber;
            }
            if (_actionsHash.HasProperty("feeding_discount")) {
                Actions.FeedingDiscount = _actionsHash.GetProperty("feeding_discount").AsNumber;
            }
            // The hash key "battle_points" fills BattlePointsFactor.
            if (_actionsHash.HasProperty("battle_points")) {
                Actions.BattlePointsFactor = _actionsHash.GetProperty("battle_points").AsNumber;
            }
        }
    }

    #region Properties

    public double StartDate { get; private set; }

    public double ExpiresDate { get; private set; }

    /// <summary>
    /// Event name.
    /// </summary>
    public string EventName
    {
        // Every event returns the same constant name.
        get { return "OnEventChanged"; }
    }

    /// <summary>
    /// Level of player when event becomes active.
    /// </summary>
    public int MinLevel { get; private set; }

    /// <summary>
    /// Event Icon.
    /// </summary>
    public string IconId { get; private set; }

    public ActionsDefinition Actions { get; private set; }

    /// <summary>
    /// List of quests concentrated around event.
    /// </summary>
    public List<string> Quests { get; private set; }

    public Dictionary<string, MapItemOverrideDefinition> MapItemOverrides { get; private set; }

    #endregion

    public bool IsActive(double _time)
    {
        // Start is inclusive and expiry exclusive: with StartDate 100 and ExpiresDate 200, time
        // 100 is active and 200 is not. The level test passes when the player level is at least
        // MinLevel.
        return (_time >= StartDate
                && _time < ExpiresDate
                && !(MinLevel > Locator.Player.Level));
    }

    public void AddQuest(string _typeId)
    {
        // Keeps each quest id once; Contains is a linear scan of the list.
        if (!Quests.Contains(_typeId))
            Quests.Add(_typeId);
    }
}
