/*
 * Singleton registry of objects whose event subscribers can later be removed all at once through
 * reflection. RegisterEvents stores an object together with its public events and logs its
 * subscriber count. For each event, ClearAllEventsListeners finds the backing delegate field with
 * the same name and removes every handler in it through the event's remove accessor. ShowInfo logs
 * the per-object counts, and ClearAllEventsListeners calls it before and after the removal.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GameInput;
using UnityEngine;


public class EventsAccounter
{
    /// <summary>
    /// Created by the first Instance() call and reused afterwards.
    /// </summary>
    private static EventsAccounter _mEventsAccounter;

    private readonly Dictionary<object, EventInfo[]> _allEventsDic = new Dictionary<object, EventInfo[]>();

    public static EventsAccounter Instance()
    {
        if (_mEventsAccounter == null)
        {
            _mEventsAccounter = new EventsAccounter();
        }

        return _mEventsAccounter;
    }

    // Bindings for getting fields
    private BindingFlags AllBindings
    {
        // The compiler stores a field-like event in a private field with the same name as the
        // event, so both non-public and static fields must be searched to find it.
        get { return BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public; }
    }

    // Collect all EventInfos of referented object and write it like "item" in main dictionary
    public void RegisterEvents<T>(T obj)
    {
        if (obj == null)
        {
            throw new Exception("Cant register events in NULL object!");
        }


        Type t = obj.GetType();


        if (t != null)
        {
            EventInfo[] events = t.GetEvents();

            int subscribersCount = 0;

            foreach (EventInfo eventInfo in events)
            {
                FieldInfo dType = obj.GetType().GetField(eventInfo.Name, AllBindings);

                if (dType != null)
                {
                    Delegate eventtDelegate = (Delegate) (dType.GetValue(obj));

                    if (eventtDelegate != null)
                    {
                        // Counts each handler in the invocation list, so a handler added twice
                        // counts twice.
                        subscribersCount += eventtDelegate.GetInvocationList().GetLength(0);
                    }
                }
            }


            // Keys are compared with the object's own Equals and GetHashCode. A repeat
            // registration keeps the first events array and only logs a message.
            if (!_allEventsDic.ContainsKey(obj))
            {
                _allEventsDic.Add(obj, events);

                DebugLogs.D.LogWarning("Common",
                    "Object " + obj + "has " + events.GetLength(0) + " events registered, and subscribers: " + subscribersCount);
            }
            else
            {
                DebugLogs.D.Log("Common", "Object " + obj + "has already registered!");
            }
        }
    }


    // free up all events and the binded to them listeners
    public void ClearAllEventsListeners()
    {
        ShowInfo(true);


		DebugLogs.D.LogWarning("Common","Clearing Events....");

        // going through each item in main dictionary
        foreach (object item in _allEventsDic.Keys)
        {
            // get type of the object, which is saved in dictionary ("item")
            Type t = item.GetType();

            // collect all EventInfo's of registered object
            EventInfo[] itemsElements = t.GetEvents();


            // going through each EventInfo of single item
            foreach (EventInfo eventInfo in itemsElements)
            {
                // get the delegate (saved as object but can be any kind of delegate) referenced to that event
                FieldInfo dType = t.GetField(eventInfo.Name, AllBindings);


                if (dType != null)
                {
                    Delegate eventtDelegate = (Delegate) (dType.GetValue(item));


                    if (eventtDelegate != null)
                    {
                        foreach (Delegate d in eventtDelegate.GetInvocationList())
                        {
                            // GetInvocationList returns a separate array, so removing handlers
                            // does not change the list being iterated.
                            eventInfo.RemoveEventHandler(item, d);
                        }
                    }
                }
            }
        }


		DebugLogs.D.LogWarning("Common","Events Cleared!");

		ShowInfo();
	}

    /// <summary>
    /// Recounts handlers with the same field lookup as RegisterEvents. The cleared flag only
    /// chooses which message is logged.
    /// </summary>
    public void ShowInfo(bool cleared = false)
    {
        foreach (object item in _allEventsDic.Keys)
        {
            Type t = item.GetType();

            int subscribersCount = 0;

            EventInfo[] itemsElements = t.GetEvents();


            foreach (EventInfo eventInfo in itemsElements)
            {
                FieldInfo dType = t.GetField(eventInfo.Name, AllBindings);

                if (dType != null)
                {
                    Delegate eventtDelegate = (Delegate) (dType.GetValue(item));

                    if (eventtDelegate != null)
                    {
                        subscribersCount += eventtDelegate.GetInvocationList().Count();
                    }
                }
            }

            if (!cleared)
            {
				DebugLogs.D.LogWarning("Common",item + " has " + subscribersCount + " subscribers count now!");
            }
            else
            {
				DebugLogs.D.LogWarning("Common",item + " has " + subscribersCount + " subscribers count left!");
            }
        }
    }
}
