/*
 * Loads the training arena, dragon prefabs, dummy enemy and skill effect prefabs through
 * ResourceStorage, and reports each through its event. Skill effects load one at a time from a
 * queue, and SkillFXLoaded fires when the loaded list reaches the expected total. Loaded objects
 * are kept so that UnloadAssets can remove their callbacks and unload each one by name. After
 * that, mReleased makes late callbacks unload whatever arrives instead of storing it, and Init
 * clears it before loading again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DLFTrainingCenterResourcesLoader
{
    public event Action<GameObject> ArenaObjectLoaded;	// Arena object loaded callback
	public event Action<GameObject> DragonObjectLoaded;	// Dragons objects loaded callback
	public event Action<GameObject> DummyDragonLoaded;	// Dummy enemy object loaded callback
	public event Action SkillFXLoaded;					// Skill FX objects loaded callback

	const string ARENA_NAME = "DLFTrainingArena";
	const string DUMMY_DRAGON_NAME = "DLF_TrainingDummyDragon";

    private GameObject mLoadedArena;
    private List<GameObject> mLoadedDragons;
    private GameObject mLoadedDummyDragon;
    private List<GameObject> mSkillsLoaded;
    /// <summary>
    /// Target size of mSkillsLoaded for the current batch; completion is found by comparing it with
    /// the list's count.
    /// </summary>
    private int mAllSkillsToLoadCount;
    /// <summary>
    /// Set while a skill prefab request is pending, so new requests wait in the queue instead of
    /// starting a second chain.
    /// </summary>
    private bool mSkillLoadInFlight;
    private bool mReleased;

    private Queue<string> mFXSkillsNamesToLoad = new Queue<string>();

    public void Init()
    {
        mReleased = false;
    }

	public void StartArenaLoading()
	{
        ResourceStorage.Instance.GetUnsafe<GameObject>(ARENA_NAME, OnArenaObjectLoaded);
	}

    public void StartDragonLoading(DragonObjectModel _dragonModel)
    {
        var _targetPrefabName = _dragonModel.Definition.DragonPrefabName;
        GameObject dragonPrefab = null;
        // An already loaded prefab whose name matches DragonPrefabName is reused only when a
        // listener exists; otherwise it is requested again.
        if (mLoadedDragons != null)
            dragonPrefab = mLoadedDragons.FirstOrDefault(prefab => prefab.name == _targetPrefabName);
        if (dragonPrefab != null && DragonObjectLoaded != null)
        {
            DragonObjectLoaded(dragonPrefab);
        }
        else
        {
            ResourceStorage.Instance.GetUnsafe<GameObject>(_targetPrefabName, OnDragonObjectLoaded);
        }
    }

	public void StartDummyDragonLoading()
    {
        ResourceStorage.Instance.GetUnsafe<GameObject>(DUMMY_DRAGON_NAME, OnDummyDragonLoaded);
	}
    
    public void StartSkillFXLoading(DLFSkillDefiition _skill)
    {
        mFXSkillsNamesToLoad.Enqueue(_skill.ActionPrefab);
        // While a load is pending, the name waits in the queue and the target grows by one, say
        // from 3 to 4, and the running chain dequeues it later.
        if (mSkillLoadInFlight)
        {
            mAllSkillsToLoadCount++;
            return;
        }
        LoadSkillResources();
    }

    void LoadSkillResources()
    {
        if (mSkillsLoaded == null)
            mSkillsLoaded = new List<GameObject>();
        // Total expected in the loaded list, used to detect when the batch is done.
        mAllSkillsToLoadCount = mSkillsLoaded.Count + mFXSkillsNamesToLoad.Count;
        if (mFXSkillsNamesToLoad.Count == 0)
            OnAllSkillsLoaded();
        else
            LoadNextSkillPrefab();
    }

    void LoadNextSkillPrefab()
    {
        // An empty or null name drops the rest of the queue and reports completion with what has
        // loaded so far.
        string nextPrefabName = mFXSkillsNamesToLoad.Dequeue();

        if (!string.IsNullOrEmpty(nextPrefabName))
        {
            mSkillLoadInFlight = true;
            ResourceStorage.Instance.GetUnsafe<GameObject>(nextPrefabName, OnSingleSkillLoaded);
        }
        else
        {
            mFXSkillsNamesToLoad.Clear();
            OnAllSkillsLoaded();
        }
    }

    void OnSingleSkillLoaded(GameObject _loadedObject)
    {
        // The flag is cleared first; if UnloadAssets has already nulled the list, the chain ends
        // here without storing the object.
        mSkillLoadInFlight = false;
        if (mSkillsLoaded == null)
            return;
        mSkillsLoaded.Add(_loadedObject);

        // Completion needs an empty queue and the count reaching the target, for example the third
        // object of a target of 3.
        if(mFXSkillsNamesToLoad.Count == 0 && mAllSkillsToLoadCount == mSkillsLoaded.Count)
        {
            OnAllSkillsLoaded();
        }
        else
        {
            LoadNextSkillPrefab();
        }
    }

    void OnAllSkillsLoaded()
    {
        // Passes the whole list, including objects reported in earlier batches.
        OnSkillFXLoaded(mSkillsLoaded);
    }

    /// <summary>
    /// Drops listeners and the queue, sets mReleased, then removes storage callbacks and unloads
    /// each held object by name before clearing unused storage.
    /// </summary>
    public void UnloadAssets()
	{
        ArenaObjectLoaded = null;
        DragonObjectLoaded = null;
        DummyDragonLoaded = null;
        SkillFXLoaded = null;
        mReleased = true;
        mFXSkillsNamesToLoad.Clear();
        mSkillLoadInFlight = false;

        if (mLoadedArena != null)
        {
            ResourceStorage.Instance.RemoveCallBacks(mLoadedArena.name, null);
            ResourceStorage.Instance.Unload(mLoadedArena.name);
            mLoadedArena = null;
        }

        if (mLoadedDummyDragon != null)
        {
            ResourceStorage.Instance.RemoveCallBacks(mLoadedDummyDragon.name, null);
            ResourceStorage.Instance.Unload(mLoadedDummyDragon.name);
            mLoadedDummyDragon = null;
        }

        if (mLoadedDragons != null)
        {
            foreach (GameObject dr in mLoadedDragons)
            {
                if (dr != null)
                {
                    ResourceStorage.Instance.RemoveCallBacks(dr.name, null);
                    ResourceStorage.Instance.Unload(dr.name);
                }
            }
            mLoadedDragons = null;
        }

        if (mSkillsLoaded != null)
        {
            foreach (GameObject skill in mSkillsLoaded)
            {
                if (skill != null)
                {
                    ResourceStorage.Instance.RemoveCallBacks(skill.name, null);
                    ResourceStorage.Instance.Unload(skill.name);
                }
            }
            mSkillsLoaded = null;
        }

        ResourceStorage.Instance.ClearUnused();

        UWP.UWPWrapper.UnloadUnusedAssets(this);
	}

	#region Callbacks

    protected virtual void OnDummyDragonLoaded(GameObject dummyDragon)
	{
        // After release, a late object is unloaded by name; an unnamed dummy is logged and left
        // loaded.
        if(mReleased)
        {
            if (dummyDragon != null)
            {
                if (string.IsNullOrEmpty(dummyDragon.name))
                {
                    DebugLogs.D.LogError(DebugLogs.Category.Resources, string.Format("some dragon in {0} have no name", DUMMY_DRAGON_NAME));
                    return;
                }
                ResourceStorage.Instance.RemoveCallBacks(dummyDragon.name, null);
                ResourceStorage.Instance.Unload(dummyDragon.name);
            }
            return;
        }
        
        if (dummyDragon != null)
            mLoadedDummyDragon = dummyDragon;
        if (DummyDragonLoaded != null)
		{
			DummyDragonLoaded(dummyDragon);
		}
	}	
	
	protected virtual void OnArenaObjectLoaded(GameObject arena)
	{
        if (mReleased)
        {
            if (arena != null)
            {
                ResourceStorage.Instance.RemoveCallBacks(arena.name, null);
                ResourceStorage.Instance.Unload(arena.name);
            }
            return;
        }

        if (arena != null)
            mLoadedArena = arena;
        if (ArenaObjectLoaded != null)
		{
			ArenaObjectLoaded(arena);
		}
	}
	
	protected virtual void OnDragonObjectLoaded(GameObject dragon)
	{
        if (mReleased)
        {
            if (dragon != null)
            {
                ResourceStorage.Instance.RemoveCallBacks(dragon.name, null);
                ResourceStorage.Instance.Unload(dragon.name);
            }
            return;
        }

        if (mLoadedDragons == null)
            mLoadedDragons = new List<GameObject>();
        
        // The Contains check keeps one entry per prefab object, so UnloadAssets unloads each
        // object once.
        if (dragon != null && mLoadedDragons != null && !mLoadedDragons.Contains(dragon))
            mLoadedDragons.Add(dragon);
        if (DragonObjectLoaded != null)
		{
			DragonObjectLoaded(dragon);
		}
	}

	/// <summary>
	/// After release, each effect is unloaded; otherwise they are merged into mSkillsLoaded,
	/// skipping nulls and duplicates. When this is called from OnAllSkillsLoaded the argument is
	/// that same list, so nothing new is added.
	/// </summary>
	protected virtual void OnSkillFXLoaded(List<GameObject> fxObjects)
	{
        if (mReleased)
        {
            if (fxObjects != null)
            {
                foreach (GameObject fxObject in fxObjects)
                {
                    if (fxObject != null)
                    {
                        ResourceStorage.Instance.RemoveCallBacks(fxObject.name, null);
                        ResourceStorage.Instance.Unload(fxObject.name);
                    }
                }
            }
            return;
        }

        if (mSkillsLoaded == null)
            mSkillsLoaded = new List<GameObject>();
        
        foreach (GameObject fxObject in fxObjects)
        {
            if (fxObject != null && mSkillsLoaded != null && !mSkillsLoaded.Contains(fxObject))
                mSkillsLoaded.Add(fxObject);
        }
        if (SkillFXLoaded != null)
		{
			SkillFXLoaded();
		}
	}

	#endregion
}
