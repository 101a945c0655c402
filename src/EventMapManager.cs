/*
 * Keeps one lazily created manager that tracks event maps through weak references, keyed by each
 * map's hash code. Init creates a scene object whose late-update and destroy events drive the
 * manager. When HandleGuiEvent runs, every live map is stashed and a flag is set. On the next late
 * update the maps are popped and the flag is cleared. Destroying the scene object, or calling
 * Reset, drops the static instance, so the next Instance access builds a fresh manager.
 */
using System;
using System.Collections.Generic;

public class EventMapManager : ServiceBase, IResettable
{
    #region Variables

    /// <summary>
    /// The references are weak, so being registered here does not keep a map alive; entries whose
    /// map has been collected are removed during ForEach.
    /// </summary>
    private Dictionary<int, WeakReference> mEventMaps = new Dictionary<int, WeakReference>();
    /// <summary>
    /// Set by HandleGuiEvent and cleared after the next late-update pop, so several stashes in one
    /// frame lead to a single pop pass.
    /// </summary>
    private bool mWasStashed = false;

    private EventObject mEventObject;
    private static EventMapManager mEventMapManager;

    #endregion

    private EventMapManager()
    { }

    public static EventMapManager Instance
    {
        get
        {
            if (mEventMapManager == null)
            {
                mEventMapManager = new EventMapManager();
            }

            return mEventMapManager;
        }
    }

    #region Methods

    public void Init()
    {
        // Calling Init again is a no-op while the event object exists.
        if (mEventObject != null)
        {
            return;
        }

        mEventObject = new UnityEngine.GameObject("EventObject").AddComponent<EventObject>();

        mEventObject.LateUpdated += HandleObjectLateUpdate;
        mEventObject.Destroyed += HandleObjectDestroy;
    }

    /// <summary>
    /// Runs on every late update of the event object, but does work only after a stash.
    /// </summary>
    private void HandleObjectLateUpdate(EventObject _source)
    {
        if (!mWasStashed)
        {
            return;
        }

        ForEach(Pop);

        mWasStashed = false;
    }

    private void HandleObjectDestroy(EventObject _source)
    {
        // Clearing the static means the next Instance call creates a new manager, and that manager
        // needs Init again.
        mEventMapManager = null;

        mEventObject.Destroyed -= HandleObjectDestroy;
        mEventObject.LateUpdated -= HandleObjectLateUpdate;

        mEventObject = null;

        Clear();
    }

    public void HandleGuiEvent()
    {
        // Before Init, or after the event object is destroyed, GUI events are ignored, because
        // nothing would ever pop the stashed maps.
        if (mEventObject == null)
        {
            return;
        }

        mWasStashed = true;

        ForEach(Stash);
    }

    public EventMap CreateEventMap()
    {
        // The manager's HandleGuiEvent is passed to the map at construction.
        EventMap eventMap = new EventMap(HandleGuiEvent);

        Add(eventMap);

        return eventMap;
    }

    #endregion

    protected void Add(EventMap _eventMap)
    {
        if (_eventMap == null)
        {
            throw new ArgumentNullException("_eventMap");
        }

        // Maps with equal hash codes share one key, so a later map whose hash collides is not
        // registered.
        int key = _eventMap.GetHashCode();

        if (mEventMaps.ContainsKey(key))
        {
            return;
        }

        mEventMaps[key] = new WeakReference(_eventMap);
    }

    protected void Remove(EventMap _eventMap)
    {
        if (_eventMap == null)
        {
            throw new ArgumentNullException("_eventMap");
        }

        WeakReference weakReference;
        int key = _eventMap.GetHashCode();

        if (mEventMaps.TryGetValue(key, out weakReference))
        {
            mEventMaps.Remove(key);
        }
    }

    protected void Clear()
    {
        mEventMaps.Clear();
    }

    private void Stash(EventMap _eventMap)
    {
        _eventMap.Stash();
    }

    private void Pop(EventMap _eventMap)
    {
        _eventMap.Pop();
    }

    private void ForEach(Action<EventMap> _delegate)
    {
        // Dead keys are collected first and removed after the loop, because removing from a
        // dictionary while enumerating it throws.
        var outdated = new LinkedList<int>();

        foreach (KeyValuePair<int, WeakReference> pair in mEventMaps)
        {
            if (pair.Value.IsAlive)
            {
                var eventMap = pair.Value.Target as EventMap;

                _delegate(eventMap);
            }
            else
            {
                outdated.AddLast(pair.Key);
            }
        }

        foreach (int item in outdated)
        {
            mEventMaps.Remove(item);
        }

    }

    public void Reset()
    {
        // The static is cleared before Destroy, so Instance already returns a new manager while
        // the old object is still being torn down.
        mEventMapManager = null;

        if (mEventObject == null)
        {
            return;
        }

        UnityEngine.Object.Destroy(mEventObject.gameObject);
    }
}
