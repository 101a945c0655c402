/*
 * Forwards changes of a list held by a view model to three optional view callbacks. The added and
 * removed callbacks receive an index and an item, and the sorted callback receives a function
 * giving each item's current index. Initialize replays the current contents as a series of adds,
 * and Execute dispatches one change event.
 */
using System;
using System.Collections;
using System.Linq;

public class ListBindingRecord<T> where T : class, IViewModel
{
    private readonly ViewBaseForViewModel<T>.Getter _vmGetter;
    private readonly Action<Func<object, int>> _sorted;
    private readonly Action<int, object> _removed;
    private readonly Action<int, object> _added;

    public ListBindingRecord(ViewBaseForViewModel<T>.Getter vmGetter, Action<int, object> added, Action<int, object> removed, Action<Func<object, int>> sorted)
    {
        _vmGetter = vmGetter;
        _added = added;
        _removed = removed;
        _sorted = sorted;
    }

    /// <summary>
    /// Without an added callback nothing is replayed and no sort is sent. The getter's result must
    /// implement IList. Example: a list [a, b] gives added(0, a), added(1, b), then sorted.
    /// </summary>
    public void Initialize(T vm)
    {
        if (_added != null)
        {
            var list = (IList)_vmGetter(vm);
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    _added(i, list[i]);
                }
                if (_sorted != null)
                {
                    // The index function reads the live list, so it reports positions at the
                    // moment the receiver calls it.
                    _sorted(p => list.IndexOf(p));
                }
            }
        }
    }

    public void Execute(T vm, ListChangedEventArgs eventArgs)
    {
        switch (eventArgs.Event)
        {
            case ListChangedEvent.Added:
                if (_added != null)
                {
                    _added(eventArgs.Index, eventArgs.Item);
                }
                break;
            case ListChangedEvent.Removed:
                if (_removed != null)
                {
                    _removed(eventArgs.Index, eventArgs.Item);
                }
                break;
            // Only the new order is passed. The receiver asks for each item's position through
            // IndexOf, which returns -1 for an item no longer in the list.
            case ListChangedEvent.Sorted:
                if (_sorted != null)
                {
                    IList list = (IList)_vmGetter(vm);
                    _sorted(p => list.IndexOf(p));
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
