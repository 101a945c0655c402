/*
 * Keeps up to a fixed number of objects by string id, evicting the oldest-added id first and
 * passing every removed or replaced value to an optional clear callback. A dictionary holds the
 * values and a list holds the ids in insertion order, and every removing method updates both so
 * they stay in step. Reads through TryGetFromCache do not reorder ids, so eviction follows when an
 * id was last added, not when it was last read.
 */
using System;
using System.Collections.Generic;

public class CacheStorage1<T> where T : class
{
    private readonly int CACHE_SIZE;

    private Dictionary<string, object> mCache = new Dictionary<string, object>();
    private List<string> mCashIdStorage = new List<string>();

	private Action<T> mClearAction;

	public CacheStorage1(int _casheSize,Action<T> _clearAction = null)
    {
        CACHE_SIZE = _casheSize;

		mClearAction = _clearAction;
    }

    /// <summary>
    /// Полностью очищает кеш
    /// </summary>
    public void ClearCache()
    {
		if (mClearAction != null)
		{
			foreach (var item in mCache)
			{
				mClearAction(item.Value as T);
			}
		}

        mCache.Clear();
        mCashIdStorage.Clear();
    }

    /// <summary>
    /// Очищает элементы с определенными ID кеша
    /// </summary>
    public void ClearCachedItems(List<string> _itemIds)
    {
        foreach (var id in _itemIds)
        {
            if (mCache.ContainsKey(id))
            {
				if (mClearAction != null)
				{
					mClearAction(mCache[id] as T);
				}

                mCache.Remove(id);
            }

            if (mCashIdStorage.Contains(id) == true)
            {
                mCashIdStorage.Remove(id);
            }
        }
    }
	
	/// <summary>
	/// Ids are collected first and removed afterwards, because removing from the dictionary while
	/// enumerating it would throw. Returns true when at least one entry was evicted.
	/// </summary>
	public bool ClearOtherCachedItems(List<string> _itemIds)
	{
        var staleIds = new List<string>();
		
		foreach (var pair in mCache)
		{
			if (_itemIds.Contains(pair.Key) == false)
			{
				staleIds.Add(pair.Key);
			}
		}
		
		foreach (var id in staleIds)
		{
            if (mCache.ContainsKey(id))
            {
                if (mClearAction != null)
                {
                    mClearAction(mCache[id] as T);
                }

                mCache.Remove(id);
            }

            if (mCashIdStorage.Contains(id) == true)
            {
                mCashIdStorage.Remove(id);
            }
        }

		return staleIds.Count > 0;
	}

    /// <summary>
    /// Достает из кеша требуемый объект
    /// </summary>
    public bool TryGetFromCache(string _id, out T _obj)
    {
        object value = null;
        var result = mCache.TryGetValue(_id, out value);
        _obj = result ? value as T : null;

        return result;
    }

    public void TryAddToCache(string _id, T _obj)
    {
        // A value already stored under this id is replaced, so its id leaves the order list.
        if (mCache.ContainsKey(_id))
        {
            // The callback is skipped when the same object is re-added under its id, so a value
            // that stays cached is not cleared.
            if (mClearAction != null && !ReferenceEquals(mCache[_id], _obj))
            {
                mClearAction(mCache[_id] as T);
            }

            mCache.Remove(_id);
        }
        mCashIdStorage.Remove(_id);

        // Evicts from the front of the order list until there is room. For example, with size 2
        // holding a then b, adding c evicts a and leaves b, c.
        while (mCashIdStorage.Count >= CACHE_SIZE)
        {
            var deletedID = mCashIdStorage[0];

            if (mCache.ContainsKey(deletedID))
            {
                if (mClearAction != null)
                {
                    mClearAction(mCache[deletedID] as T);
                }

                mCache.Remove(deletedID);
            }

            mCashIdStorage.RemoveAt(0);
        }
		
		mCashIdStorage.Add(_id);
		mCache[_id] = _obj;
    }
}
