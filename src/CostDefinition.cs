/*
 * Parses a cost hash into two read-only GameCurrency bundles and turns them back into a JSON-style
 * dictionary or a short display text. The constructor lets BaseDefinition read the shared fields
 * first. Parse then fills the four fixed balance keys and every entry under "resources"; each
 * resource entry goes into the full cost bundle and also into the separate resources bundle. The
 * balance getters read from the cost bundle, so a key the hash never had reads as 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class CostDefinition : BaseDefinition
{
    /// <summary>
    /// Built with a null hash, so Parse is skipped and both bundles stay the empty, writable
    /// instances from the field initialisers; every getter returns 0.
    /// </summary>
    public static readonly CostDefinition ZERO_COST_DEFINITION = new CostDefinition(null, null, null);

    private GameCurrency mCost = new GameCurrency();
    private GameCurrency mResources = new GameCurrency();

    public long GameBalance { get { return mCost.Get("game_balance"); } }
    public long RealBalance { get { return mCost.Get("real_balance"); } }
    public long Food { get { return mCost.Get("food"); } }
    public long Exp { get { return mCost.Get("xp"); } }

    public GameCurrency Resources { get { return mResources; } }
    public GameCurrency Cost { get { return mCost; } }

    public CostDefinition(string typeId,
                          AJSValue hash,
                          IDefGenerator generator)
        : base(typeId, hash, generator)
    {
        if (hash != null)
        {
            Parse(hash);
        }
    }

    protected void Parse(AJSValue hash)
    {
        Dictionary<string, long> rawCurrency = new Dictionary<string, long>();
        Dictionary<string, long> rawResources = new Dictionary<string, long>();

        if (hash.HasProperty("game_balance"))
        {
            // ConvertToNullable<int> gives null for a null, object or unconvertible value, and
            // GetValueOrDefault turns that into 0, so the key is still stored, with the value 0.
            rawCurrency.Add("game_balance", ConvertToNullable<int>(hash.GetProperty("game_balance")).GetValueOrDefault());
        }
        if (hash.HasProperty("real_balance"))
        {
            rawCurrency.Add("real_balance", ConvertToNullable<int>(hash.GetProperty("real_balance")).GetValueOrDefault());
        }
        if (hash.HasProperty("food"))
        {
            rawCurrency.Add("food", ConvertToNullable<int>(hash.GetProperty("food")).GetValueOrDefault());
        }
        if (hash.HasProperty("xp"))
        {
            rawCurrency.Add("xp", ConvertToNullable<int>(hash.GetProperty("xp")).GetValueOrDefault());
        }
        if (hash.HasProperty("resources"))
        {
            AJSValue resources = hash["resources"];
            List<string> names = resources.GetPropertyNames();

            int amount = 0;
            foreach (string name in names)
            {
                amount = resources[name].AsInt;
                // Dictionary.Add throws if a resource name equals one of the balance keys already
                // added above.
                rawCurrency.Add(name, amount);
                rawResources.Add(name, amount);
            }
        }

        // Both bundles wrap these dictionaries and are read-only, so Set or the indexer on Cost or
        // Resources throws.
        mResources = new GameCurrency(rawResources, true);
        mCost = new GameCurrency(rawCurrency, true);
    }

    public Dictionary<string, object> ToJSResources()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        // Only positive amounts are written; zero or negative balances are left out of the result.
        if (GameBalance > 0)
        {
            result["game_balance"] = GameBalance;
        }

        if (RealBalance > 0)
        {
            result["real_balance"] = RealBalance;
        }

        if (Food > 0)
        {
            result["food"] = Food;
        }

        if (Exp > 0)
        {
            result["xp"] = Exp;
        }

        if (mResources.Count > 0)
        {
            // GetResources returns a new dictionary, so the result does not share storage with
            // this definition.
            result["resources"] = mResources.GetResources();
        }

        return result;
    }

    public override string ToString()
    {
        string result = string.Empty;

        // Example: RealBalance 3 and GameBalance 1 give "3 Cristals 1 Coin"; when both are 0 the
        // result is an empty string.
        if (RealBalance != 0)
        {
            result += string.Format("{0} Cristal{1}", RealBalance, RealBalance > 1 ? "s" : string.Empty);
        }

        if (GameBalance != 0)
        {
            result += (result == string.Empty ? string.Empty : " ") + string.Format("{0} Coin{1}", GameBalance, GameBalance > 1 ? "s" : string.Empty);
        }

        return result;
    }
}
