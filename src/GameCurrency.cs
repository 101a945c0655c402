/*
 * Map from resource name to amount, with a read-only flag, lookups that treat missing names as 0,
 * and element-wise arithmetic and comparison operators. Instances come from a dictionary (wrapped,
 * not copied), another GameCurrency (copied) or a parsed hash whose "resources" object is
 * flattened into the same map. Set is the one write path that checks the read-only flag; + and -
 * build new instances and fill them through it. The comparison operators go through CompareEach,
 * which checks only the names present in the right operand.
 */
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Resource array readonly or readwrite dictionary with basic arithmetic operations.
/// Made for convinience.
/// </summary>
public class GameCurrency : IEnumerable, IEnumerable<KeyValuePair<string, long>>
{
    /// <summary>
    /// Shared comparer used by GetSorted.
    /// </summary>
    public static ResourceComparator DefaultResourceComparator = new ResourceComparator();

    private bool mIsReadOnly = false;
    private Dictionary<string, long> mResources;

    public GameCurrency()
    {
        mResources = new Dictionary<string, long>();
    }

    public GameCurrency(Dictionary<string, long> _resources, bool _isReadOnly = false)
    {
        // The dictionary is kept by reference, so later changes the caller makes to it show up
        // here even on a read-only instance.
        mResources = _resources;
        mIsReadOnly = _isReadOnly;
    }

    public GameCurrency(GameCurrency _GameCurrency, bool _isReadOnly = false)
    {
        // Copies the entries, so the new instance does not share storage with the source; the
        // read-only flag comes from the argument, not from the source.
        mResources = new Dictionary<string, long>(_GameCurrency.mResources);
        mIsReadOnly = _isReadOnly;
    }

    public GameCurrency(AJSValue _hash, bool _isReadOnly = false)
    {
        mResources = new Dictionary<string, long>();
        // Slot 0 holds the top-level names and slot 1 the names inside "resources".
        List<string>[] rootProperties = new List<string>[2];
        rootProperties[0] = _hash.GetPropertyNames();
        foreach (string type in rootProperties[0])
        {
            if (type.Equals("resources"))
            {
                AJSValue resources = _hash[type];
                rootProperties[1] = resources.GetPropertyNames();
                int count = 0;
                foreach (string resourceType in rootProperties[1])
                {
                    count = resources[resourceType].AsInt;
                    // A nested resource overwrites an earlier top-level entry of the same name.
                    if (mResources.ContainsKey(resourceType))
                    {
                        mResources[resourceType] = count;
                    }
                    else
                    {
                        mResources.Add(resourceType, count);
                    }
                }
            }
            else
            {
                // Add throws if this top-level name was already added from the "resources" block.
                mResources.Add(type, _hash[type].AsInt);
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return mResources.GetEnumerator();
    }

    public long this[string _type]
    {
        get { return Get(_type); }
        set { Set(_type, value); }
    }

    public bool IsReadOnly { get { return mIsReadOnly; } }
    public int Count { get { return mResources.Count; } }
    /// <summary>
    /// Sums every amount, negative ones included.
    /// </summary>
    public long TotalCount
    {
        get
        {
            long sum = 0;
            foreach (KeyValuePair<string, long> pair in mResources)
            {
                sum += pair.Value;
            }
            return sum;
        }
    }
    public IEnumerable<string> Names
    {
        get { return mResources.Keys; }
    }
    public bool IsEmpty { get { return mResources.Count == 0; } }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static GameCurrency FromRealBalance(long _realBalanceCost)
    {
        GameCurrency result = new GameCurrency();
        // Stores one entry under MarketCategoriesFilters.Reals; the result is writable.
        result.Set(MarketCategoriesFilters.Reals, _realBalanceCost);
        return result;
    }

    public static GameCurrency FromGameBalance(long _gameBalanceCost)
    {
        GameCurrency result = new GameCurrency();
        result.Set(MarketCategoriesFilters.Gold, _gameBalanceCost);
        return result;
    }
    #region methods
    /// <summary>
    /// Returns reserves of resource for name.
    /// </summary>
    /// <param name="_type">resource name</param>
    public long Get(string _type)
    {
        // A null or unknown name returns 0 instead of throwing.
        return _type != null
            && mResources.ContainsKey(_type) ? mResources[_type] : 0;
    }

    /// <summary>
    /// Sets the reserves of resource for name.
    /// </summary>
    /// <param name="_type">resource name</param>
    /// <param name="_count">value to set.</param>
    /// <see cref="GameCurrency.IsReadOnly"/> and func may throw exception.
    public void Set(string _type, long _count)
    {
        // Checked before any change, so a read-only instance is never changed through Set or the
        // indexer.
        if (mIsReadOnly)
        {
            throw new Exception("Can't set: GameResources is readonly");
        }

        if (mResources.ContainsKey(_type))
        {
            mResources[_type] = _count;
        }
        else
        {
            mResources.Add(_type, _count);
        }
    }

    public override bool Equals(object _obj)
    {
        GameCurrency cur = _obj as GameCurrency;
        if (cur == null)
        {
            return false;
        }

        // Compares over the union of both key sets through Get, so a missing name counts as 0:
        // {gold:5} equals {gold:5, food:0}.
        HashSet<string> allResources = new HashSet<string>(cur.mResources.Keys);
        allResources.UnionWith(mResources.Keys);

        foreach (string type in allResources)
        {
            if (Get(type) != cur.Get(type))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns Resources dictionrary that represent GameCurrency.
    /// To new created dictionary.
    /// </summary>
    public Dictionary<string, long> GetResources()
    {
        return new Dictionary<string, long>(mResources);
    }

    /// <summary>
    /// Returns  enumerator.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<KeyValuePair<string, long>> GetEnumerator()
    {
        return mResources.GetEnumerator();
    }

    /// <summary>
    /// Created this method just to remove arithmetic code duplicates.
    /// </summary>
    /// <param name="_left">The left.</param>
    /// <param name="_right">The right.</param>
    /// <param name="_comparer">The comparer.</param>
    /// <returns></returns>
    private static bool CompareEach(GameCurrency _left, GameCurrency _right, GameCurrenceComparer _comparer)
    {
        //resource types of the right bundle (the cost, where the player's values are compared
        //with one); a type missing on the left counts as 0
        var allResources = new HashSet<string>(_right.mResources.Keys);

        // With an empty right operand 0 is compared with 0, so >= and <= return true and > and <
        // return false.
        if (allResources.Count == 0)
        {
            return _comparer(0, 0);
        }

        bool result = true;
        foreach (string resource in allResources)
        {

            // Example for >=: left {food:10} against right {food:5, gems:1} checks 10 >= 5 and 0
            // >= 1, so the result is false; names only on the left are never checked.
            result &= _comparer(_left.Get(resource), _right.Get(resource));
        }

        return result;
    }

    private delegate bool GameCurrenceComparer(long _first, long _second);

    public override string ToString()
    {
        // base.ToString gives the type name, followed by each pair.
        string result = base.ToString() + " : ";
        foreach (KeyValuePair<string, long> pair in this)
        {
            result += pair.ToString() + "; ";
        }
        return result;
    }

    public SortedDictionary<string, long> GetSorted()
    {
        // The comparator looks up essence names in Locator.Def.Resources, so those definitions
        // must be loaded whenever two essence names are compared here.
        return new SortedDictionary<string, long>(mResources, DefaultResourceComparator);
    }

    public void Clear()
    {
        mResources.Clear();
    }
	#endregion
    #region operators
    public static GameCurrency operator +(GameCurrency _left, GameCurrency _right)
    {
        // The copy takes the default read-only value false, so the result is writable even when
        // _left is read-only; names found only in _right are added.
        GameCurrency result = new GameCurrency(_left);
        foreach (string type in _right.mResources.Keys)
        {
            result.Set(type, result.Get(type) + _right.Get(type));
        }

        return result;
    }

    public static GameCurrency operator -(GameCurrency _left, GameCurrency _right)
    {
        // Example: {gold:10} - {gold:3, food:2} gives {gold:7, food:-2}; results can go negative.
        GameCurrency result = new GameCurrency(_left, false);
        foreach (string type in _right.mResources.Keys)
        {
            result.Set(type, result.Get(type) - _right.Get(type));
        }

        return result;
    }

    public static bool operator >(GameCurrency _left, GameCurrency _right)
    {
        return CompareEach(_left, _right, delegate (long _first, long _second)
        {
            return _first > _second;
        });
    }

    public static bool operator <(GameCurrency _left, GameCurrency _right)
    {
        return CompareEach(_left, _right, delegate (long _first, long _second)
        {
            return _first < _second;
        });
    }

    public static bool operator <=(GameCurrency _left, GameCurrency _right)
    {
        return CompareEach(_left, _right, delegate (long _first, long _second)
        {
            return _first <= _second;
        });
    }

    public static bool operator >=(GameCurrency _left, GameCurrency _right)
    {
        return CompareEach(_left, _right, delegate (long _first, long _second)
        {
            return _first >= _second;
        });
    }
    #endregion
}
