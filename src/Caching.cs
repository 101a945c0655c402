/*
 * Keeps in-memory caches of users, guilds and avatar textures, keyed by id string, with an expiry
 * time on each entry. CacheStorage stores entries, drops expired ones when they are read, and
 * returns lookups as CachedResult. CachingManager sweeps every storage in its cleaning list
 * through ICleanableStorage, and each sweep hands itself back to the dispatcher to arrange the
 * next one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Guilds.Models;
using UnityEngine;

public class CachingManager
{
    private IServiceContainer _container;
    /// <summary>
    /// Delay value passed to CoroutineDispatcher.Invoke, both in the constructor and each time
    /// CleanRoutine re-arms itself.
    /// </summary>
    private float CleanCooldown = 60f;

    public CacheStorage<UserInfo, UserInfo> UsersCache = new CacheStorage<UserInfo, UserInfo>();
    public CacheStorage<Guilds.Models.Guild, Guilds.Models.GuildInfo> GuildsCache = new CacheStorage<Guilds.Models.Guild, Guilds.Models.GuildInfo>();
    public CacheStorage<UserInfo, Texture> AvatarsCache = new CacheStorage<UserInfo, Texture>();

    private List<ICleanableStorage> _cleaningList = new List<ICleanableStorage>();

    public CachingManager(IServiceContainer container)
    {
        // Only AvatarsCache is listed here, so UsersCache and GuildsCache lose expired entries
        // only when GetItem reads them.
        RegisterStorageForCleaning();
        _container = container;
        // _container must already be set here, because CleanRoutine reads it at its end to hand
        // itself back to the dispatcher.
        container.Use<CoroutineDispatcher>().Invoke(this, CleanRoutine, CleanCooldown);
    }

    private void RegisterStorageForCleaning()
    {
        // Clearing first means a repeated call does not add the avatar cache twice.
        _cleaningList.Clear();
        _cleaningList.Add(AvatarsCache);
    }

    private void CleanRoutine()
    {
        foreach (var storage in _cleaningList)
        {
            storage.CleanStorage();
        }
        _container.Use<CoroutineDispatcher>().Invoke(this, CleanRoutine, CleanCooldown);
    }
}

public class CacheStorage<T1, T2> : ICleanableStorage
{
	/// <summary>
	/// Entries are keyed by the id's string Value, so two ids with the same string share one entry.
	/// </summary>
	private Dictionary<string, CachedItem<T2>> _storage = new Dictionary<string, CachedItem<T2>>();

	public CacheStorage()
	{
		
	}

	#region ICleanableStorage implementation
	public void CleanStorage ()
	{
		// The keys are copied to an array first, because removing from the dictionary while
		// enumerating its live Keys collection would throw.
		var keys = _storage.Keys.ToArray();
		for(var i = 0; i < keys.Length; i++)
		{
			if(_storage[keys[i]].Expired == true)
				_storage.Remove(keys[i]);
		}
	}
	#endregion

	/// <summary>
	/// Replaces any entry with the same id. The default lifetime is 15 × 60 × 1000 = 900000 ms,
	/// that is 15 minutes from DateTime.Now.
	/// </summary>
	public void AddItem(SId<T1> id, T2 item, float lifeTimeMs = 15f * 60f * 1000f)
	{
		_storage[id.Value] = new CachedItem<T2> (item, DateTime.Now.AddMilliseconds(lifeTimeMs));
	}

	public CachedResult<T1, T2> GetItem(SId<T1> id)
	{
		// A null id string returns a miss before the dictionary lookup, which would reject a null
		// key.
		if (id.Value == null)
			return new CachedResult<T1, T2>(id, default(T2), false);

		if (!_storage.ContainsKey(id.Value))
			return new CachedResult<T1, T2>(id, default(T2), false);

		var cached = _storage[id.Value];
		if (cached.Expired)
		{
			// Expired entries are removed on read, so caches outside the cleaning list still
			// shrink as they are queried.
			_storage.Remove(id.Value);
			return new CachedResult<T1, T2>(id, default(T2), false);
		}

		return new CachedResult<T1, T2>(id, cached.Value, true);
	}

	private struct CachedItem<T>
	{
		public T Value;
		public DateTime	ExpiredTime;

		public CachedItem(T value, DateTime expiredTime)
		{
			Value = value;
			ExpiredTime = expiredTime;
		}

		public bool Expired
		{
			get
			{
				// The comparison is strict, so an entry is still valid at its exact expiry
				// instant. It uses local DateTime.Now, the same clock AddItem uses.
				return ExpiredTime < DateTime.Now;
			}
		}
	}
}

/// <summary>
/// Success is false for a missing entry, an expired entry or a null id, and Value is then
/// default(T2), so callers must check Success.
/// </summary>
public struct CachedResult<T1, T2>
{
	public CachedResult(SId<T1> id, T2 value, bool success) : this()
	{
		Id = id;
		Value = value;
		Success = success;
	}

	public T2 Value { get; private set; }
	public SId<T1> Id { get; private set; }
	public bool Success { get; private set; }
}
