/*
 * Holds the client-side state of one dragon: Parse fills it from a server hash, and
 * HandleContextEvent then keeps it current from property updates sent under the key "map.dragons."
 * plus the item id. Most updates overwrite one field and raise the matching On...Changed event, so
 * views subscribe to events rather than poll. Other values are derived on read: Level from
 * FeedCounter, CurrentLocationId from the activity, visibility from the navigation and archipelago
 * services, and perk view lists that merge owned perks with bonuses from tokens the dragon's type
 * has received. Parse subscribes the model to update events and Destroy unsubscribes it with the
 * same key, so the two calls must be paired.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using System.Linq;

public class DragonObjectModel : ObjectModel<DragonDefinition>, ITickable, INameable, IObjectModel, ISpeedUpCompatible, IMovableObject
{
    /// <summary>
    /// AvailableSkills is not given a list in the constructor body, so it stays null until an
    /// "available_skills" value is parsed.
    /// </summary>
    public DragonObjectModel(DragonDefinition definition, IServiceContainer container, AJSValue hash) : base(definition, container, hash)
    {
        PerksAvailable = new List<PerkDefinition>();
        this.Perks = new List<PerkDefinition>();
    }

    /// <summary>
    /// Looked up through the data center on every read rather than cached, so MaxLevel and
    /// GetEssencesForMergeRate see whatever definitions are loaded at the time.
    /// </summary>
    private CommonDataDefinition mCommonDataDefinition { get { return Use<IDataCenter>().Definitions.CommonDef; } }

    /// <summary>
    /// A Storage dragon is never visible. An Obstacle dragon takes the visibility of the pooled
    /// model at its current location if that model exists. Every other case, including an Obstacle
    /// with no pooled model, is visible only if the current archipelago's index contains
    /// CurrentLocationId.
    /// </summary>
    public override bool IsVisible {
        get {			
            if (ActivityType == Activity.Storage) {
                return false;
            }
            if (ActivityType == Activity.Obstacle) {
                var itemModel = Use<IDataCenter>().ModelsPool.GetObjectModel(this.CurrentLocationId);
                if (itemModel != null) {
                    return itemModel.IsVisible;
                }
            }
            return Use<IDataCenter>().ArchipelagosIndex.HasItem(Use<INavigationService>().CurrentArchipelago, CurrentLocationId);
        }
    }

    /// <summary>
    /// Compared against StateId: both egg states count for IsEgg, but only DRAGON_EGG_STATE counts
    /// for IsEggInProgress and schedules a timed notification in SetStateId.
    /// </summary>
    public const int DRAGON_EGG_STATE = 0;
    public const int DRAGON_EGG_COMPLETE_STATE = 1;
    public const int DRAGON_NORMAL_STATE = 2;

    public string Name { get; private set; }
    public int LocationId { get; private set; }
    public int FeedCounter { get; private set; }   
    public int EvolutionCounter { get; private set; }

    public int CurrentRate { get; private set; }

    public int ActivityLocationId { get; private set; }

    public Activity? ActivityType { get; private set; }

    public List<PerkDefinition> PerksAvailable {get; private set;}

    public List<PerkDefinition> Perks {get; private set;}

    public int AmplifierUpValue { get; private set; }
    public int AmplifierDownValue { get; private set; }

    /// <summary>
    /// With LocationId 10, a Training activity at 25 gives 25. After the activity is cleared to
    /// null, the result goes back to 10.
    /// </summary>
    public int CurrentLocationId {
        get {
            return ActivityType != null ? ActivityLocationId : LocationId;
        }
    }

    /// <summary>
    /// Plain sum of the two parsed parts, e.g. up 3 and down 2 give 5. A part missing from the
    /// amplifier hash was stored as 0.
    /// </summary>
    public int AmplifierChange {
        get { return AmplifierUpValue + AmplifierDownValue; }
    }

    /// <summary>
    /// Stays null until a "current_feed_cost" value has been parsed or received.
    /// </summary>
    public int? CurrentFeedCost { get; private set; }
    
    public string RandomDragonTypeId { get; private set; }

    public virtual bool NeedGenerateNames { get { return true; } }

    private int?  _armorId;

    /// <summary>
    /// Returns null whenever the social map state is not LOCAL_MAP, while _armorId keeps the stored
    /// id. HasArmor and the armor change check both read through this property.
    /// </summary>
    public int? ArmorId { get {
            if (SocialManager.Instance.MapState != MapSocialState.LOCAL_MAP) return null;
            return _armorId;
        } }
    
    public bool HasArmor { get { return ArmorId.HasValue; } }

    public List<int> AvailableSkills { get; private set; }

    /// <summary>
    /// Builds a new list on each read, in slot order, skipping slots whose SkillId is -1. For
    /// example, slot skill ids 5, -1, 7 give 5 and 7.
    /// </summary>
    public List<int> SelectedSkills {
        get { return SkillSlots.FindAll(x => x.SkillId != -1).Select(x => x.SkillId).ToList(); }
    }

    /// <summary>
    /// Readonly and cleared and refilled in place by Parse and HandleContextEvent, so a caller
    /// holding the list from SkillSlots sees later updates. The same holds for _elementsProgress.
    /// </summary>
    private readonly List<DLFSkillSlotDefinition> _skillSlots = new List<DLFSkillSlotDefinition>();
    
    public List<DLFSkillSlotDefinition> SkillSlots {
        get { return _skillSlots; }
    }

    private readonly List<DLFSkillElementProgressDefinition> _elementsProgress = new List<DLFSkillElementProgressDefinition>();
    
    public List<DLFSkillElementProgressDefinition> ElementsProgress {
        get { return _elementsProgress; }
    }

    /// <summary>
    /// Use it only at dragon creating for already existing dragon
    /// </summary>
    public void ParseBuff(DLFDragonBuffDefinition buff)
    {
        // No change events are raised here. The battle rank goes into the same _victoryCount field
        // that "victory_count" writes, so whichever of ParseBuff and Parse runs later decides the
        // value.
        FeedCounter = buff.properties[DLFDragonBuffDefinition.PROPERTY_FEED_COUNT];
        EvolutionCounter = buff.properties[DLFDragonBuffDefinition.PROPERTY_EVOLUTION_RANK];
        _victoryCount = buff.properties[DLFDragonBuffDefinition.PROPERTY_BATTLE_RANK];
    }

    /// <summary>
    /// Called once after creation of object model.
    /// Use to implement user specific logic on concrete properties from message
    /// </summary>
    public override void Parse(AJSValue hash)
    {
        // The base class parses its shared fields first. Every key below is optional, and an
        // absent key leaves the current value untouched.
        base.Parse(hash);

        if (hash != null) 
        {
            if (hash.HasProperty ("location_id")) { LocationId = hash["location_id"].AsInt; }
            if (hash.HasProperty ("feed_counter")) { FeedCounter = hash["feed_counter"].AsInt; }
            if (hash.HasProperty ("evolution_counter")) { EvolutionCounter = hash["evolution_counter"].AsInt; }
            if (hash.HasProperty ("current_rate")) { CurrentRate = hash["current_rate"].AsInt; }
            if (hash.HasProperty("current_feed_cost")) { CurrentFeedCost = hash.GetProperty("current_feed_cost").AsInt; }
            if (hash.HasProperty("armor_id")) { _armorId = hash.GetProperty("armor_id").AsInt; }
        }

        if (hash.HasProperty("name")) 
        {
            // A decoding failure is swallowed and Name keeps its previous value, so one bad name
            // does not stop the rest of the hash from being parsed.
            try
            {
                Name = ToolHelper.Base64Decode(hash["name"].AsString);
            }
            catch (Exception)
            {

            }
        }

        if (hash.HasProperty("activity")) 
        {
            var activityVal = hash["activity"];
            if (activityVal.HasProperty("location_id")) { ActivityLocationId = activityVal["location_id"].AsInt; }
            // A null "type" gives a null ActivityType. A name that matches no Activity member
            // makes Enum.Parse throw ArgumentException.
            ActivityType = ParseActivity(activityVal["type"]);
        }

        // perks
        if (hash.HasProperty("perks_available"))
        {
            List<AJSValue> perksList = hash["perks_available"].ToList();
            // The list is replaced, not cleared, so a list obtained earlier from PerksAvailable is
            // not changed.
            PerksAvailable = new List<PerkDefinition>();
            foreach (AJSValue perkVal in perksList)
            {
                // Unknown ids are skipped, as in the "perks" list below.
                PerkDefinition def;
                if(Locator.Def.PerksTableDefinition.PerkDefinitions.TryGetValue(perkVal.AsString, out def))
                    PerksAvailable.Add(def);
            }
        }
        
        if (hash.HasProperty("perks"))
        {
            List<AJSValue> perksList = hash["perks"].ToList();
            this.Perks = new List<PerkDefinition>();
            foreach (AJSValue perkVal in perksList)
            {
                PerkDefinition def;
                if(Locator.Def.PerksTableDefinition.PerkDefinitions.TryGetValue(perkVal.AsString, out def))
                    this.Perks.Add(def);
            }
        }

        if (hash.HasProperty("amplifier")) {
            var amplifierHash = hash ["amplifier"];
            // A missing sub-key resets that part to 0 instead of keeping the old value.
            AmplifierUpValue = amplifierHash.HasProperty ("amplifier_up") ? amplifierHash["amplifier_up"].AsInt : 0;
            AmplifierDownValue = amplifierHash.HasProperty("amplifier_down") ? amplifierHash["amplifier_down"].AsInt : 0;
        }

        if (hash.HasProperty("victory_count"))
        {
            _victoryCount = hash["victory_count"].AsInt;
        }

        if (hash.HasProperty("available_skills"))
        {
            List<AJSValue> skillsList = hash["available_skills"].ToList();
            AvailableSkills = new List<int>();
            foreach (AJSValue skillId in skillsList)
            {
                AvailableSkills.Add(skillId.AsInt);
            }
        }
        
        if (hash.HasProperty("skill_slots"))
        {
            // A slot's position is its index in the array, so the third entry becomes slot 2.
            int pos = 0;
            _skillSlots.Clear();
            foreach (AJSValue skillSlotObj in hash["skill_slots"].ToList())
            {
                var state = skillSlotObj["state"].AsInt;
                var skillId = skillSlotObj["skill_id"].AsInt;
                _skillSlots.Add(new DLFSkillSlotDefinition(pos, state, skillId));
                pos++;
            }
        }

        if (hash.HasProperty("elements_progress"))
        {
            _elementsProgress.Clear();
            foreach (AJSValue progressObj in hash["elements_progress"].ToList())
            {
                var elementType = progressObj["element_type"].AsInt;
                // The "max_skill_id" value is what the element-progress definition receives as its
                // maximum level.
                var maxLevel = progressObj["max_skill_id"].AsInt;
                _elementsProgress.Add(new DLFSkillElementProgressDefinition(elementType, maxLevel));
            }
        }


        if (hash.HasProperty("random_dragon_type_id")) 
        {
            RandomDragonTypeId = hash["random_dragon_type_id"].AsString;
        }

        // Registers this model for "map.dragons." plus the item id; Destroy removes the handler
        // with the identical key.
        Use<IContextEventDispatcher>().AddHandler("map.dragons." + mItemId, this, true);
    }

    /// <summary>
    /// A null or empty filter returns a copy of all perks. Otherwise only perks whose Types contain
    /// the filter are kept. Duplicates stay, so that grouping can count them.
    /// </summary>
    private List<PerkDefinition> GetFiltredPerks(string filterPerkType)
    {
        if (string.IsNullOrEmpty(filterPerkType))
            return Perks.ToList();
        var perks = from p in Perks where p.Types.Contains(filterPerkType) select p;
        return perks.ToList();
    }

    /// <summary>
    /// Returns the keys of every dragon group whose dragonsID list contains this dragon's TypeId.
    /// </summary>
    private List<string> GetParticipatedGroups()
    {
        Dictionary<string, DragonGroupDefinition> dragonGroupsDef = Use<IDataCenter>().Definitions.DragonGroups;
        var values = from pair in dragonGroupsDef where pair.Value.dragonsID.Contains(TypeId) select pair.Key;
        return values.ToList();
    }

    /// <summary>
    /// Token ids are stored per dragon type, not per dragon. A found list is copied so that callers
    /// cannot change the shared store, and a missing type gives an empty list.
    /// </summary>
    private List<string> GetReceivedTokensIds()
    {
        Dictionary<string, List<string>> tokens = Use<IDataCenter>().Tokens.Tokens;

        List<string> ids;
        tokens.TryGetValue(TypeId, out ids);
        if (ids == null)
            ids = new List<string>();
        else
            ids = ids.ToList();
        return ids;
    }

    private List<TokenDefinition> GetReceivedTokensDefinitions()
    {
        Dictionary<string, TokenDefinition> defs = Use<IDataCenter>().Definitions.Tokens;
        List<string> ids = GetReceivedTokensIds();

        // Ids with no token definition are dropped silently.
        var res = ids.Where(id => defs.ContainsKey(id)).Select(id => defs[id]);
        return res.ToList();
    }

    private List<TokenBonusDefinition> GetFilteredReceivedTokenBonuses(string filterPerkType)
    {
        List<TokenBonusDefinition> tokenBonuses = GetReceivedTokenBonuses();

        //filter by perk type
        var filteredBonuses = tokenBonuses.Where(bonus => Use<IDataCenter>().Tokens.ShouldBeShownWithFilter(bonus.type, filterPerkType));

        return filteredBonuses.ToList();
    }

    /// <summary>
    /// Bonus ids from all tokens are flattened with duplicates kept, so two tokens naming the same
    /// bonus give two entries. Unlike token ids, an unknown bonus id makes the dictionary indexer
    /// throw KeyNotFoundException.
    /// </summary>
    private List<TokenBonusDefinition> GetReceivedTokenBonuses()
    {
        List<TokenDefinition> tokenDefinitions = GetReceivedTokensDefinitions();
        Dictionary<string, TokenBonusDefinition> tokenBonuses = Use<IDataCenter>().Definitions.TokenBonuses;

        var res = tokenDefinitions.SelectMany(p => p.bonusesID).Select(id => tokenBonuses[id]);

        return res.ToList();
    }

    /// <summary>
    /// Builds display entries. Each distinct owned perk becomes one entry with its count, e.g.
    /// perks A, A, B give A×2 and B×1. Only when the player is at home are token bonuses merged in
    /// and the list sorted by sort index and then by descending Value. Elsewhere the entries keep
    /// the order in which each perk first appears.
    /// </summary>
    public List<PerkViewInfo> GetPerkViewInfos(string filterPerkType)
    {
        //COLLECTING PERKS

        //filtering
        List<PerkDefinition> filteredPerks = GetFiltredPerks(filterPerkType);
       
        //grouping
        var grouped = filteredPerks.GroupBy(p => p, p => p);

        var perkViewInfos = grouped.Select(p => PerkViewInfo.FromPerkDefinition(p.Key, p.Count())); 
       
        //gather bonuses
        var list = perkViewInfos.ToList();
        if (Use<ISocialManager>().IsAtHome)
        {
            CollectTokenPerks(list, filterPerkType);

            //ordering due to indexes
            list = list.OrderBy(p => p.GetSortIndex()).ThenByDescending(p => p.Value).ToList();
        }
        return list;
    }

    /// <summary>
    /// Each filtered token bonus is merged into an existing entry when one matches its perk type
    /// (if it has one) or its bonus type and the bonus is collapsible. Otherwise it is added as a
    /// new entry with token count 1. For example, an entry with Value 10 and a collapsible bonus
    /// with force 5 becomes Value 15 and gains one token. Entries added earlier in the loop can
    /// also be matched, so several collapsible bonuses of one type end up in a single entry.
    /// </summary>
    private void CollectTokenPerks(List<PerkViewInfo> perkViewInfos, string filterPerkType)
    {
        List<TokenBonusDefinition> filteredTokenBonuses = GetFilteredReceivedTokenBonuses(filterPerkType);
        
        foreach (TokenBonusDefinition bonus in filteredTokenBonuses)
        {
            string perkType = Use<IDataCenter>().Tokens.GetTokenBonusPerkType(bonus.type);

            PerkViewInfo existingPerk = perkViewInfos.FirstOrDefault(p => (perkType != null && p.PerkType == perkType) || p.BonusType == bonus.type);
            if (existingPerk != null && bonus.is_collapsible)
            {
                existingPerk.Value += bonus.force;
                existingPerk.TokenCount++;
            }
            else
            {
                string resShortDescr = bonus.short_description;

                perkViewInfos.Add(PerkViewInfo.FromTokenBonusDefinition(bonus, perkType, resShortDescr, 1));
            }
        }
    }

    /// <summary>
    /// Performance-optimized method to check if dragon has any perks to show
    /// </summary>
    public bool CheckIfHasPerksToShow(string filterPerkType)
    {
        //COLLECTING PERKS
        var filteredPerks = GetFiltredPerks(filterPerkType);

        // Returns as soon as an owned perk passes the filter, without building the token bonus
        // list.
        if (filteredPerks.Any())
            return true;

        var filteredTokenBonuses = GetFilteredReceivedTokenBonuses(filterPerkType);

        return filteredTokenBonuses.Any();
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        base.HandleContextEvent(splitPropertyName, propertyValue);
        // Only property names with exactly four segments are handled, and the fourth segment picks
        // the field. Any other name is handled only by the base class.
        if (splitPropertyName.Length == 4)
        {
            string propertyName = splitPropertyName[3];
            if(propertyName == "feed_counter")
            {
                // Level is captured before the update so that the change can be detected. Feed 7
                // to 8 moves level 2 to 3 and raises OnLevelChanged, while 8 to 9 stays at level
                // 3.
                int oldLevel = Level;
                FeedCounter = propertyValue.AsInt;
                
                if (Level != oldLevel && OnLevelChanged != null)
                    OnLevelChanged(new GameModelEvent(this));
                
                if (OnFeedCounterChanged != null)
                    OnFeedCounterChanged(new GameModelEvent(this));

                // Raised on every feed counter update while any perk is waiting to be selected,
                // not only when the selection first appears.
                if (PerksAvailable.Count > 0 && OnPerksSelectionAvailable != null)
                    OnPerksSelectionAvailable(new GameModelEvent(this));
            }
            else if (propertyName == "armor_id") {
                // The old id is read through ArmorId, so off the local map both the old and new
                // values read as null and no event fires, even though _armorId still changes.
                int? oldId = ArmorId;

                if (!propertyValue.IsNull)
                {
                    _armorId = propertyValue.AsInt;
                }
                else
                {
                    _armorId = null;
                }

                if (OnArmorChanged != null) {
                    if (oldId != ArmorId) {
                        OnArmorChanged (new GameModelEvent (this, new Dictionary<string, object> {
                            { "old_id", oldId },
                            { "new_name", ArmorId }
                        }));
                    }
                }
            }
            else if(propertyName == "evolution_counter")
            {
                EvolutionCounter = propertyValue.AsInt;
                
                if (OnEvolutionCounterChanged != null)
                    OnEvolutionCounterChanged(new GameModelEvent(this));
            }
            else if (propertyName == "current_feed_cost") {
                CurrentFeedCost = propertyValue.AsInt;

                if (OnFeedCostChanged != null)
                    OnFeedCostChanged(new GameModelEvent(this));
            }
            else if (propertyName == "location_id")
            {
                LocationId = propertyValue.AsInt;
                
				if (OnLocationChanged != null) {
					// Unlike the other events, this one also carries the model in its arguments
					// under "model".
					var evArgs = new Dictionary<string, object>() { { "model", this } };
					OnLocationChanged(new GameModelEvent(this, evArgs));
				}
            }
            else if (propertyName == "current_rate")
            {
                CurrentRate = propertyValue.AsInt;

                if (OnRateChanged != null)
                    OnRateChanged(new GameModelEvent(this));
            }
			else if (propertyName == "name")
			{
				NameChange (propertyValue);
			}
            else if (propertyName == "activity")
            {
                // A null activity resets the location to 0 and the type to null, so
                // CurrentLocationId falls back to LocationId.
                if (!propertyValue.IsNull)
                {
                    ActivityLocationId = propertyValue["location_id"].AsInt;
                    ActivityType = ParseActivity(propertyValue["type"]);
                }
                else
                {
                    ActivityLocationId = 0;
                    ActivityType = null;
                }
                if (OnActivityChanged != null)
                    OnActivityChanged(new GameModelEvent(this));
            }
            else if (propertyName == "perks_available")
            {
                if (!propertyValue.IsNull)
                {
                    List<AJSValue> perksList = propertyValue.ToList();
                    PerksAvailable = new List<PerkDefinition>();
                    foreach (AJSValue perkVal in perksList)
                    {
                        PerkDefinition def;
                        if (Locator.Def.PerksTableDefinition.PerkDefinitions.TryGetValue(perkVal.AsString, out def))
                            PerksAvailable.Add(def);
                    }

                    if (PerksAvailable.Count > 0 && OnPerksSelectionAvailable != null)
                        OnPerksSelectionAvailable(new GameModelEvent(this));
                }
                else
                {
                    // Cleared in place, and no event is raised for the removal.
                    PerksAvailable.Clear();
                }
            }
           else if (propertyName == "perks")
            {
                // A null value leaves Perks as it was and raises no event.
                if (!propertyValue.IsNull)
                {
                    List<AJSValue> perksList = propertyValue.ToList();
                    Perks = new List<PerkDefinition>();
                    foreach (AJSValue perkVal in perksList)
                    {
                        PerkDefinition def;
                        if (Locator.Def.PerksTableDefinition.PerkDefinitions.TryGetValue(perkVal.AsString, out def))
                            Perks.Add(def);
                    }

                    if (OnPerksChanged != null)
                        OnPerksChanged(new GameModelEvent(this));
                }
            }

            else if (propertyName == "amplifier")
            {
                // Both parts are replaced as in Parse, but no event is raised for an amplifier
                // change.
                AmplifierUpValue = propertyValue.HasProperty ("amplifier_up") ? propertyValue["amplifier_up"].AsInt : 0;
                AmplifierDownValue = propertyValue.HasProperty ("amplifier_down") ? propertyValue["amplifier_down"].AsInt : 0;
            }
            else if (propertyName == "victory_count")
            {
                // Rank is derived from the victory count before and after the update. A usage
                // event is logged only when the rank actually changes, and no model event is
                // raised.
                int oldRank = DLFUtils.DLFUtility.CalcRang(_victoryCount);
                _victoryCount = propertyValue.AsInt;
                int newRank = DLFUtils.DLFUtility.CalcRang(_victoryCount);
                if (newRank != oldRank)
                {
                    // An empty string is used as the dragon type when no definition is set.
                    string dragonType = _definition != null ? _definition.TypeId : string.Empty;
                    UserEventLog.LogEvent(UserEventType.Fight_dragon_rank, 1f, new []{ newRank.ToString(), dragonType });
                }

                
            }
            else if (propertyName == "available_skills")
            {
                List<AJSValue> skillsList = propertyValue.ToList();
                AvailableSkills = new List<int>();
                foreach (AJSValue skillId in skillsList)
                {
                    AvailableSkills.Add(skillId.AsInt);
                }

                if (OnAvailableSkillsChanged != null)
                    OnAvailableSkillsChanged(new GameModelEvent(this));
            }
              
            else if (propertyName == "skill_slots")
            {
                // Same rebuild as in Parse: slots take their positions from array order, and then
                // listeners are told.
                int pos = 0;
                _skillSlots.Clear();
                foreach (AJSValue skillSlotObj in propertyValue.ToList())
                {
                    var state = skillSlotObj["state"].AsInt;
                    var skillId = skillSlotObj["skill_id"].AsInt;
                    _skillSlots.Add(new DLFSkillSlotDefinition(pos, state, skillId));
                    pos++;
                }
                if (OnSkillSlotsChanged != null)
                    OnSkillSlotsChanged(new GameModelEvent(this));
            }
            
            else if (propertyName == "elements_progress")
            {
                _elementsProgress.Clear();
                foreach (AJSValue progressObj in propertyValue.ToList())
                {
                    var elementType = progressObj["element_type"].AsInt;
                    var maxLevel = progressObj["max_skill_id"].AsInt;
                    _elementsProgress.Add(new DLFSkillElementProgressDefinition(elementType, maxLevel));
                }
                if (OnSkillElementProgressChanged != null)
                    OnSkillElementProgressChanged(new GameModelEvent(this));
            }
        }
    }
    
    /// <summary>
    /// The old name is released before the new one is claimed, so that the name generator's record
    /// of names in use follows this dragon.
    /// </summary>
    private void NameChange(AJSValue propertyValue)
    {
        string oldName = Name;
        Name = ToolHelper.Base64Decode(propertyValue.AsString);

        var nameGenerator = Use<INameGenerator>();
        nameGenerator.ReleaseName(oldName);
        nameGenerator.UseName(Name);

        if (OnNameChanged != null)
            OnNameChanged(new GameModelEvent(this, new Dictionary<string, object>() {
                { "old_name", oldName },
                { "new_name", Name }
            }));
    }

    /// <summary>
    /// Matching ignores case, so "training" gives Activity.Training, and a null value gives no
    /// activity.
    /// </summary>
    private Activity? ParseActivity(AJSValue value)
    {
		return value.IsNull ? null :
			(Activity?)Enum.Parse(typeof(Activity), value.AsString, true);
    }

    public override void Destroy()
    {
        // Uses the same key that Parse registered, so no further updates for this dragon reach the
        // model.
        Use<IContextEventDispatcher>().RemoveHandler("map.dragons." + mItemId, this);
    }

    public enum Activity
    {
        Breeding,
        Obstacle,
        Storage,
        Training,
        Evolution
    };

    public event Action<GameModelEvent> OnLocationChanged;
    public event Action<GameModelEvent> OnFeedCounterChanged;
    public event Action<GameModelEvent> OnEvolutionCounterChanged;
    public event Action<GameModelEvent> OnLevelChanged;
    public event Action<GameModelEvent> OnNameChanged;
    public event Action<GameModelEvent> OnActivityChanged;
    public event Action<GameModelEvent> OnRateChanged;
    public event Action<GameModelEvent> OnFeedCostChanged;
    public event Action<GameModelEvent> OnPerksSelectionAvailable;
    public event Action<GameModelEvent> OnPerksChanged;
    public event Action<GameModelEvent> OnAvailableSkillsChanged;
    public event Action<GameModelEvent> OnSkillSlotsChanged;
    public event Action<GameModelEvent> OnSkillElementProgressChanged;
    public event Action<GameModelEvent> OnArmorChanged;

    /// <summary>
    /// Derived on each read from FeedCounter, so it changes only through feed counter updates.
    /// </summary>
    public int Level {
        get {
            return CalculateLevel(FeedCounter);
        }
    }

    public int MaxLevel {
        // EvolutionCounter is used directly as the index into the evolution levels.
        get { return mCommonDataDefinition.EvolutionLevels[EvolutionCounter].MaxDragonLevel; }
    }

    public bool IsEgg {
        get { return StateId == DRAGON_EGG_STATE || StateId == DRAGON_EGG_COMPLETE_STATE; }
    }

    public bool IsEggInProgress {
        get { return StateId == DRAGON_EGG_STATE; }
    }

    public bool IsRewardDragon
    {
        get
        {
            return LocationId == 1 && ActivityType == Activity.Storage;
        }
    }

    protected override void SetStateId(int value)
    {
        // The base state is set before any egg notification is scheduled.
        base.SetStateId(value);

        if (value == DRAGON_EGG_STATE)
        {
            // The delay is the state expiry minus the current time. An already expired egg gets no
            // notification.
            double eggTime = this.StateExpiresDate - TimeProvider.Instance.GetTime();
            if (eggTime > 0)
            {
                Use<INotificationManager> ().MakeNotification (NotificationType.EGG_COMPLETE, ItemId, null, eggTime);
            }
        }

        if (value == DRAGON_EGG_COMPLETE_STATE)
        {
            Use<INotificationManager> ().MakeNotification (NotificationType.EGG_COMPLETE, mItemId, null, 0); // show just for this session
        }
    }

    public int GetEssencesForMergeRate()
    {
        // Starts from the spray essence count for this element count and evolution counter, then
        // adds one per "essence_bonus" perk. For example, a base of 3 with two such perks gives 5.
        int essencesCount = mCommonDataDefinition.EvolutionSprayEssences.GetSprayEssencesNumber(this._definition.ElementCount, this.EvolutionCounter);
        
        for (int i = 0; i < Perks.Count; i++)
        {
            if (Perks[i].Id == "essence_bonus")
                essencesCount++;
        }

        return essencesCount;
    }


    /// <summary>
    /// Written by ParseBuff, Parse and the "victory_count" update. Skill damage and rank logging
    /// read it only through CalcRang.
    /// </summary>
    private int _victoryCount;

    public int VictoryCount { get { return _victoryCount; } }

    public int ElementCount { get { return DragonDef.ElementCount; } }

    private DragonDefinition DragonDef { get { return Definition; } }

    /// <summary>
    /// Counts every copy of the perk, e.g. perks A, A, B give 2 for "A" and 0 for an id the dragon
    /// lacks.
    /// </summary>
    public int GetPerkCount(string perkId)
    {
        int count = 0;
        foreach (var perk in Perks)
        {
            if (perk.Id == perkId)
            {
                count++;
            }
        }
        return count;
    }
    
    public double ResultSkillDamage(DLFSkillDefiition skillDef)
    {
        // Damage comes from shared logic using the type id, the skill, the current Level and the
        // rank derived from victories.
        return Use<ISharedLogicQuery>().Dragons.CalculateBaseSkillDamage(
            DragonDef.TypeId, skillDef.SkillId, Level, DLFUtils.DLFUtility.CalcRang(_victoryCount));
    }

    public SharedLogicQuery.DragonQueries.PureArmorModifiers ArmorModifiers()
    {
        return Use<ISharedLogicQuery> ().Dragons.CalculatePureArmorModifier (
            ItemId
        );
    }

	/// <summary>
	/// Gives -1 when there is no time list or the counter is past its end, and otherwise the entry
	/// at EvolutionCounter. For example, times 100 and 200 give 200 at counter 1 and -1 at counter
	/// 2.
	/// </summary>
	public int EvolutionTime
	{
		get
		{
			var evoTimesArray = this.Definition.EvolutionTime;

			if (evoTimesArray == null)
			{
				return -1;
			}

			if (this.EvolutionCounter > 0 && evoTimesArray.Count <= EvolutionCounter)
			{
				return -1;
			}

			return evoTimesArray[this.EvolutionCounter];
		}
	}
    
    public static int CalculateLevel (int feedCounter) {
        // Integer division gives four feeds per level: 0 to 3 give level 1, 4 to 7 give level 2,
        // and 11 gives 3.
        return feedCounter / 4 + 1;
    }

    public override bool CanTransferTo(string archipelagoId)
    {
        // The transfer decision is left to shared logic, keyed by this item's id.
        return Use<ISharedLogicQuery>().Map.CanTransferToArchipelago(ItemId, archipelagoId);
    }

    /// <summary>
    /// Returns the stored LocationId, not CurrentLocationId, so a dragon on an activity still
    /// points at its home location.
    /// </summary>
    public int? ItemToSelectId { get { return LocationId; } }
}
