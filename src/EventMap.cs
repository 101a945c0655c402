/*
 * Records which callbacks the owner added to EventDelegate lists, so they can be removed together,
 * and keeps an optional handler at the end of each list it maps into. Map and Unmap update both
 * the record and the list itself, and UnmapAll removes every recorded callback. Stash empties
 * every recorded list into a side store, and Pop puts the contents back.
 */
using System.Collections.Generic;
using System.Linq;

public class EventMap
{
    /// <summary>
    /// Re-added after each Map so that it sits after every mapped callback in that list.
    /// </summary>
    private readonly EventDelegate.Callback mHandleEventDelegate;

    /// <summary>
    /// Keys are list instances, and List does not override Equals, so two lists with equal contents
    /// are separate keys.
    /// </summary>
    private Dictionary<List<EventDelegate>, List<EventDelegate.Callback>> mListeners =
        new Dictionary<List<EventDelegate>, List<EventDelegate.Callback>>();

    private readonly Dictionary<List<EventDelegate>, LinkedList<EventDelegate>> mStash =
        new Dictionary<List<EventDelegate>, LinkedList<EventDelegate>>();

    public EventMap(EventDelegate.Callback handleEventDelegate)
    {
        mHandleEventDelegate = handleEventDelegate;
    }

    public void Map(List<EventDelegate> list, EventDelegate.Callback callback)
    {
        List<EventDelegate.Callback> delegates;
        if (mListeners.TryGetValue(list, out delegates))
        {
            // A callback already recorded for this list is ignored, so mapping it twice does not
            // make it fire twice.
            if (delegates.Any(_c => _c == callback))
            {
                return;
            }
        }
        else
        {
            delegates = new List<EventDelegate.Callback>();
        }
        delegates.Add(callback);
        mListeners[list] = delegates;
        EventDelegate.Add(list, callback);
        if (mHandleEventDelegate != null)
        {
            // HandleEvent должен быть последним!
            EventDelegate.Remove(list, mHandleEventDelegate);
            EventDelegate.Add(list, mHandleEventDelegate);
        }
    }

    /// <summary>
    /// Проверяет, есть ли у этого листа наши делегаты
    /// </summary>
    public bool HasListeners(List<EventDelegate> list)
    {
        List<EventDelegate.Callback> delegates;
        if (mListeners.TryGetValue(list, out delegates))
        {
            return delegates != null && delegates.Count > 0;
        }
        return false;
    }

    /// <summary>
    /// Copies every delegate in each recorded list, including ones not added through this map and
    /// the trailing handler, then clears the list. A second Stash before Pop appends to the same
    /// stash entry.
    /// </summary>
    public void Stash()
    {
        foreach (KeyValuePair<List<EventDelegate>, List<EventDelegate.Callback>> map in mListeners)
        {
            LinkedList<EventDelegate> ed;
            if (!mStash.TryGetValue(map.Key, out ed))
            {
                ed = new LinkedList<EventDelegate>();
            }
            foreach (EventDelegate callback in map.Key)
            {
                ed.AddLast(callback);
            }
            mStash[map.Key] = ed;
            map.Key.Clear();
        }
    }

    /// <summary>
    /// Stashed delegates are appended after anything added to the lists in the meantime, null
    /// entries are skipped, and the stash is then forgotten.
    /// </summary>
    public void Pop()
    {
        foreach (KeyValuePair<List<EventDelegate>, LinkedList<EventDelegate>> map in mStash)
        {
            map.Key.AddRange(map.Value.Where(a => a != null));
        }
        mStash.Clear();
    }

    /// <summary>
    /// The callback is removed from the list even if this map never recorded it. The trailing
    /// handler stays in the list even after the last recorded callback goes.
    /// </summary>
    public void Unmap(List<EventDelegate> list, EventDelegate.Callback callback)
    {
        List<EventDelegate.Callback> delegates;
        if (mListeners.TryGetValue(list, out delegates) && delegates.Any(_c => _c == callback))
        {
            delegates.Remove(callback);
            if (delegates.Count == 0)
            {
                mListeners.Remove(list);
            }
        }
        EventDelegate.Remove(list, callback);
    }

    /// <summary>
    /// Only callbacks recorded by Map are removed, and the trailing handler stays. The dictionary
    /// is replaced after the loop rather than changed during it.
    /// </summary>
    public void UnmapAll()
    {
        foreach (KeyValuePair<List<EventDelegate>, List<EventDelegate.Callback>> item in mListeners)
        {
            foreach (EventDelegate.Callback callback in item.Value)
            {
                EventDelegate.Remove(item.Key, callback);
            }
        }
        mListeners = new Dictionary<List<EventDelegate>, List<EventDelegate.Callback>>();
    }
}
