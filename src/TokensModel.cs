/*
 * Keeps the player's collected tokens per dragon id together with server counters, updated either
 * wholesale by Parse or per field and per dragon by HandleContextEvent. Per-dragon updates are
 * diffed against the stored list so OnTokensAdded and OnTokensRemoved receive only the changes,
 * and OnTokensChanged follows every context event. Counting and text helpers look tokens up in the
 * shared definitions, so each stored token id must have a token definition. It also remembers
 * which dragon id with the highest definition weight was last reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;

public class TokensModel : AContextEventHandler, IDataCenterModel, IClearable
{
    public const string TOKENS_COUNT_PROPERTY = "tokens_count";
    public const string NEW_TOKENS_COUNT_PROPERTY = "new_count";
    public const string TOKENS_TIME_PROPERTY = "tokens_time";
    public const string TOKENS_PROPERTY = "tokens_list";

    public const string LAST_DRAGON_ID = "last_dragon_id";
    
    /// <summary>
    /// Events start with empty handlers, so they are invoked without null checks.
    /// </summary>
    public event Action<string, List<string>> OnTokensAdded = (s, list) => { };
    public event Action<string, List<string>> OnTokensRemoved = (s, list) => { };
    public event Action<int> OnNewTokensCountChanged = (i) => { };
    public event Action OnTokensChanged = () => { };
    public event Action OnTokenCountChanged = () => { };

    private int _newTokensCount;
    /// <summary>
    /// OnTokenCountChanged fires only when the value actually changes.
    /// </summary>
    public int TokensCount
    {
        get
        {
            return _tokensCount;
        }
        private set
        {
            if (_tokensCount != value)
            {
                _tokensCount = value;
                OnTokenCountChanged();
            }
        }
    }
    private long TokensTime { get { return _tokensTime; } }

    public Dictionary<string, List<string>> Tokens { get { return _tokens; } }
    /// <summary>
    /// Unlike TokensCount, this raises its event on every assignment, even with the same value.
    /// </summary>
    public int NewTokensCount
    {
        get
        {
            return _newTokensCount;
        }
        private set
        {
            _newTokensCount = value;
            OnNewTokensCountChanged(_newTokensCount);
        }
    }
    
    private string _lastDragonIdAddedTokenWithMostWeight;
    /// <summary>
    /// Keeps the heaviest dragon seen: with a stored weight of 5, an id weighing 3 is ignored and
    /// one weighing 5 or more replaces it; a null or empty id resets the weight to 0.
    /// </summary>
    public string LastDragonIdAddedTokenWithMostWeight
    {
        get { return _lastDragonIdAddedTokenWithMostWeight; }
        private set
        {
            if (string.IsNullOrEmpty(value))
            {
                _dragonWeight = 0;
                _lastDragonIdAddedTokenWithMostWeight = value;
            }
            var weight = GetDragonWeight(value);
            if (_dragonWeight > weight)
                return;
            _lastDragonIdAddedTokenWithMostWeight = value;
            _dragonWeight = weight;
        }
    }

    private int _dragonWeight;


    private Definitions Definitions
    {
        get { return this.Use<IDataCenter>().Definitions; }
    }

    public int TotalMapTokens
    {
        get
        {
            var defs = Definitions;
            // Flattens every dragon's list, so a token id stored under two dragons is counted
            // twice.
            var tokensDef = _tokens.Values.SelectMany(a => a.ToArray()).Select(a => defs.Tokens[a]);
            var tokensWithMapCondition = tokensDef.Count(a => a.conditionsID.Any(b => defs.TokenConditions[b].type == TokenConditionTypes.MapItem));

            return tokensWithMapCondition;
        }
    }

    private int GetDragonWeight(string id)
    {
        if (string.IsNullOrEmpty(id))
            return 0;
        // Uses the first dragon definition whose TypeId matches.
        int weight = Definitions.Dragons.Find(x => x.TypeId == id).Weight;
        return weight;
    }
    private long _tokensTime;
    private int _tokensCount;

    private readonly Dictionary<string, List<string>> _tokens = new Dictionary<string, List<string>>();

    public TokensModel(IServiceContainer container)
        : base(container)
    {
    }

    public void Parse(AJSValue propertyValue)
    {
        // Clearing first means dragons missing from the payload are dropped, while counters keep
        // their old values when their property is absent.
        _tokens.Clear();
        if (propertyValue.HasProperty(TOKENS_COUNT_PROPERTY))
            TokensCount = propertyValue[TOKENS_COUNT_PROPERTY].AsInt;
        if (propertyValue.HasProperty(NEW_TOKENS_COUNT_PROPERTY))
            NewTokensCount = propertyValue[NEW_TOKENS_COUNT_PROPERTY].AsInt;
        if (propertyValue.HasProperty(TOKENS_TIME_PROPERTY))
            _tokensTime = (long)propertyValue[TOKENS_TIME_PROPERTY].AsNumber;
        if (propertyValue.HasProperty(LAST_DRAGON_ID))
            LastDragonIdAddedTokenWithMostWeight = propertyValue[LAST_DRAGON_ID].AsString;

        if (propertyValue.HasProperty(TOKENS_PROPERTY))
        {
            AJSValue tokensList = propertyValue[TOKENS_PROPERTY];

            foreach (string dragonId in tokensList.GetPropertyNames())
            {
                List<string> tokenIds = new List<string>();

                var tokenList = tokensList[dragonId];
                foreach (var value in tokenList.ToList())
                {
                    // Non-string entries in a dragon's list are skipped.
                    if (value.IsString)
                        tokenIds.Add(value.AsString);
                }
                _tokens.Add(dragonId, tokenIds);
            }
        }

        // Raised once after the whole payload, rather than once per dragon.
        OnTokensChanged();
    }

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // Path "tokens" replaces everything; a two-segment path sets one counter;
        // "<x>.tokens_list.<dragonId>" replaces one dragon's list.
        if (splitPropertyName.Length == 1 && splitPropertyName[0] == "tokens")
        {
            Parse(propertyValue);
        }

        if (splitPropertyName.Length == 2)
        {
            if (splitPropertyName[1] == TOKENS_COUNT_PROPERTY)
                TokensCount = propertyValue.AsInt;
            if (splitPropertyName[1] == NEW_TOKENS_COUNT_PROPERTY)
                NewTokensCount = propertyValue.AsInt;
            if (splitPropertyName[1] == TOKENS_TIME_PROPERTY)
                _tokensTime = (long)propertyValue.AsNumber;
            if (splitPropertyName[1] == LAST_DRAGON_ID)
                LastDragonIdAddedTokenWithMostWeight = propertyValue.AsString;
        }

        if (splitPropertyName.Length == 3 && splitPropertyName[1] == TOKENS_PROPERTY)
        {
            string id = splitPropertyName[2];

            if (!propertyValue.IsNull)
            {
                List<string> newList = propertyValue.ToList().Select(value => value.AsString).ToList();
                var oldList = _tokens.ContainsKey(id) ? _tokens[id] : new List<string>();

                // Except compares as sets: old [a, b] and new [b, c] give added [c] and removed
                // [a], and duplicates collapse.
                List<string> added = newList.Except(oldList).ToList();
                List<string> removed = oldList.Except(newList).ToList();

                // The stored list is replaced before the events fire, so handlers read the new
                // state.
                _tokens[id] = newList;

                if (added.Count > 0)
                    OnTokensAdded(id, added);
                if (removed.Count > 0)
                    OnTokensRemoved(id, removed);
            }
            else
            {
                // A null value drops the dragon and reports all its stored tokens as removed; the
                // dragon id must already be present.
                var items = _tokens[id];
                _tokens.Remove(id);
                OnTokensRemoved(id, items);
            }
        }

        // Raised for every call, whether or not a path matched; after a full Parse it fires a
        // second time.
        OnTokensChanged();
    }

    public string GetTokenDescription(string tokenId)
    {
        var tokenDef = Definitions.Tokens[tokenId];

        return GetTokenDescription(tokenDef);
    }

    public string GetTokenDescription(TokenDefinition tokenDef)
    {

        // Tokens without a description key get an empty string rather than a lookup.
        if (string.IsNullOrEmpty(tokenDef.description))
            return string.Empty;

        var description = Locale.Instance.GetString(tokenDef.description);

        var conditions =
            Definitions.TokenConditions.Where(c => tokenDef.conditionsID.Contains(c.Key)).Select(c => c.Value);

        foreach (var condition in conditions)
        {
            // The doubled braces yield the literal placeholder: condition type MapItem with count
            // 3 replaces "{MapItem}" with "3".
            var key = string.Format("{{{0}}}", condition.type);
            description = description.Replace(key, condition.count.ToString());
            // Runs per condition after the replacement, passing the count as both numeric values.
            description = LocalizationHelper.UpdateLocalizedStringForNumericValue(description, false, new int[] { condition.count, condition.count});
        }

        return description;
    }
    
    public string GetTokenBonusPerkType(string bonusType)
    {
        // Uses the first map entry with the bonus type; null when none matches.
        TokenMapDefinition tokenMapDefinition = Definitions.TokensMap.Values.FirstOrDefault(tokenMap =>
        {
            return bonusType == tokenMap.TokenBonusType;
        });

        if (tokenMapDefinition != null)
        {
            return tokenMapDefinition.PerkTypeId;
        }

        return null;
    }

    public PerkDefinition GetTokenBonusPerkDefinition(string bonusType)
    {
        string perkType = GetTokenBonusPerkType(bonusType);
        if (string.IsNullOrEmpty(perkType))
        {
            return null;
        }

        PerkDefinition tokenPerkDefinition;
        // TryGetValue leaves the result null when the perk type is not in the table.
        Definitions.PerksTableDefinition.PerkDefinitions.TryGetValue(perkType, out tokenPerkDefinition);

        return tokenPerkDefinition;
    }

    public int GetActiveTokensCount(bool skipTokensForTokens = true)
    {
        // Passing false returns the server-supplied counter instead of counting stored tokens.
        if (!skipTokensForTokens)
        {
            return _tokensCount;
        }

        return CountWithoutHiddenTokens(_tokens.SelectMany(t => t.Value));
    }

    public int GetActiveTokensCount(string dragonId, bool skipTokensForTokens = true)
    {
        // Unknown dragons count as zero in both modes.
        if (!_tokens.ContainsKey(dragonId))
            return 0;

        if (!skipTokensForTokens)
        {
            return _tokens[dragonId].Count;
        }

        return CountWithoutHiddenTokens(_tokens[dragonId]);
    }

    /// <summary>
    /// Counts every token defined for the dragon's groups, collected or not, so it is the possible
    /// total rather than the owned count.
    /// </summary>
    public int GetTotalTokensCount(string dragonId, bool skipHiddenTokens = true)
    {
        List<string> dragonGroups =
            Definitions.DragonGroups.Where(dg => dg.Value.dragonsID.Contains(dragonId)).Select(dg => dg.Key).ToList();
        IEnumerable<string> tokenIds =
            Definitions.Tokens.Where(t => dragonGroups.Contains(t.Value.dragonGroupID)).Select(t => t.Key);

        if (!skipHiddenTokens)
        {
            return tokenIds.Count();
        }

        return CountWithoutHiddenTokens(tokenIds);
    }

    private int CountWithoutHiddenTokens(IEnumerable<string> tokenIds)
    {
        // Every id must exist in Definitions.Tokens, otherwise the indexer throws.
        return tokenIds.Count(tokenId => !Definitions.Tokens[tokenId].hidden);
    }

    public bool ShouldBeShownWithFilter(string bonusType, string filterPerkType)
    {
        // An empty filter lets every bonus type through.
        if (string.IsNullOrEmpty(filterPerkType))
        {
            return true;
        }

        TokenMapDefinition tokenMapDefinition = Definitions.TokensMap.Values.FirstOrDefault(tokenMap =>
        {
            return bonusType == tokenMap.TokenBonusType;
        });
        // Passes only when the first map entry for the bonus type has the requested filter type.
        if (tokenMapDefinition != null && tokenMapDefinition.FilterType == filterPerkType)
        {
            return true;
        }

        return false;
    }
    
    public void Clear()
    {
        // Writes the backing fields directly, so no count events fire; subscribers stay attached.
        _lastDragonIdAddedTokenWithMostWeight = null;
        _dragonWeight = 0;

        _newTokensCount = 0;
        _tokensCount = 0;
        _tokensTime = 0;

        _tokens.Clear();
    }
}
