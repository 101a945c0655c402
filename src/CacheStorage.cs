/*
 * Holds a bounded cache of objects keyed by string id and evicts them in the order they were
 * added. Reading an entry does not change its place in that order. A dictionary holds the values,
 * and a list records the ids oldest first. The optional clear action runs on a value whenever it
 * leaves the cache, whether by explicit clearing, by replacement or by eviction.
 */
using System;
using System.Collections.Generic;

public class CacheStorage<T> where T : class
{
    Dictionary<string, object> mCache = new Dictionary<string, object>();
    /// <summary>
    /// Ids oldest first; eviction always takes the entry at index 0.
    /// </summary>
    List<string> mCashIdStorage = new List<string>();

    readonly int CACHE_SIZE;
    /// <summary>
    /// Called on each value as it is removed; may be null, in which case removal skips the
    /// callback.
    /// </summary>
    Action<T> mClearAction;

    public CacheStorage(int _casheSize, Action<T> _clearAction = null)
    {
        CACHE_SIZE = _casheSize;
        mClearAction = _clearAction;
    }


    public void ClearCache()
    {
        if (mClearAction != null)
        {
            foreach (var keyValue in mCache)
            {
                mClearAction(keyValue.Value as T);
            }
        }

        mCache.Clear();
        mCashIdStorage.Clear();
    }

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

            if (mCashIdStorage.Contains(id))
            {
                mCashIdStorage.Remove(id);
            }
        }
    }

    /// <summary>
    /// Removes every cached id that is not in _itemIds, and returns true if at least one was
    /// removed. Keys are collected first because the dictionary cannot be changed while it is being
    /// enumerated.
    /// </summary>
    public bool ClearOtherCachedItems(List<string> _itemIds)
    {
        List<string> otherItems = new List<string>();
        foreach (var keyValue in mCache)
        {
            if (!_itemIds.Contains(keyValue.Key))
            {
                otherItems.Add(keyValue.Key);
            }
        }
        
        foreach (var id in otherItems)
        {
            if (mCache.ContainsKey(id))
            {
                if (mClearAction != null)
                {
                    mClearAction(mCache[id] as T);
                }

                mCache.Remove(id);
            }

            if (mCashIdStorage.Contains(id))
            {
                mCashIdStorage.Remove(id);
            }     
        }

        return otherItems.Count > 0;
    }

    public bool TryGetFromCache(string _id, out T _obj)
    {
        object cached = null;
        bool inCache = mCache.TryGetValue(_id, out cached);

        // A stored value that is not a T still returns true, but yields a null _obj.
        _obj = inCache ? cached as T : null;

        return inCache;
    }

    public void TryAddToCache(string _id, T _obj)
    {
        // A value already stored under this id is replaced, so its id leaves the order list.
        if (mCache.ContainsKey(_id))
        {
            // Re-adding the same object under its id skips the clear action, so a value that stays
            // cached is not cleared.
            if (mClearAction != null && !ReferenceEquals(mCache[_id], _obj))
            {
                mClearAction(mCache[_id] as T);
            }

            mCache.Remove(_id);
        }
        mCashIdStorage.Remove(_id);

        // Evicts from the front until fewer than CACHE_SIZE ids remain. For example, with size 3
        // holding a, b, c, adding d evicts a.
        while (mCashIdStorage.Count >= CACHE_SIZE)
        {
            var cacheId = mCashIdStorage[0];

            if (mCache.ContainsKey(cacheId))
            {
                if (mClearAction != null)
                {
                    mClearAction(mCache[cacheId] as T);
                }

                mCache.Remove(cacheId);
            }

            mCashIdStorage.RemoveAt(0);
        }

        mCashIdStorage.Add(_id);
        mCache[_id] = _obj;
    }
}
