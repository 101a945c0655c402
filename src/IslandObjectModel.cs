/*
 * Island model whose state runs Building, Built, Completed; while Building, its time left, time
 * passed and progress come from the state's start and expiry timestamps against the time provider.
 * Parse registers the model for "map.islands.<id>" context events and reports its squares to the
 * world bounds, and Destroy removes that registration. State and timer changes reschedule the
 * ISLAND_ARRIVED notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class IslandObjectModel : ObjectModel<IslandDefinition>, ITimeLimited
{
    public enum States { Building = 0, Built = 1, Completed = 2 }

    public IslandObjectModel(IslandDefinition definition, IServiceContainer container, AJSValue _hash) : base(definition, container, _hash)
    {
    }

    public override void Parse(AJSValue hash)
    {
        base.Parse(hash);
        if (StateId == (int)States.Building)
        {
            UpdateNotification();
        }

        // Runs on every Parse, including re-parses of an existing model, so these registration and
        // bounds calls repeat.
        Use<IContextEventDispatcher>().AddHandler("map.islands." + mItemId, this, true);
        Use<IWorldBoundsModel>().NewIslandAddedToMap(Squares);
    }

    protected override void SetStateId(int value)
    {
        base.SetStateId(value);
        // Reschedules only while Building or Built; in Built, GetTimeLeft is zero.
        if (IsSummoned())
        {
            UpdateNotification();
        }
    }

    protected override void StateTimeChanged()
    {
        base.StateTimeChanged();
        UpdateNotification();
    }

    private void UpdateNotification()
    {
        double timeToTrigger = GetTimeLeft().TotalMilliseconds;

        Use<INotificationManager>().MakeNotification(NotificationType.ISLAND_ARRIVED, ItemId, null, timeToTrigger);
    }

    public TimeSpan GetTimeLeft()
    {
        if (StateId == (int)States.Building)
        {
            // Timestamps are in milliseconds and divided by 1000 to get seconds; an already
            // expired state clamps to zero.
            var result = TimeSpan.FromSeconds((StateExpiresDate - Use<ITimeProvider>().GetTime()) / 1000d);
            if (result.TotalSeconds < 0)
            {
                result = new TimeSpan();
            }
            return result;
        }
        return new TimeSpan();
    }

    public TimeSpan GetTimePass()
    {
        if (StateId == (int)States.Building)
        {
            var result = TimeSpan.FromSeconds((Use<ITimeProvider>().GetTime() - StateStartDate) / 1000d);
            if (result.TotalSeconds < 0)
            {
                result = new TimeSpan();
            }
            return result;
        }
        return new TimeSpan();
    }

    public float GetProgress()
    {
        if (StateId == (int)States.Building)
        {
            var left = GetTimeLeft();
            var passed = GetTimePass();
            // Fraction of the build done: an island started 30 s ago with 90 s left gives 30 / 120
            // = 0.25.
            return (float)(passed.TotalMilliseconds / (left + passed).TotalMilliseconds);
        }
        return 1;
    }

    public bool IsSummoned()
    {
        return StateId == (int)States.Building || StateId == (int)States.Built;
    }
    
    /// <summary>
    /// Only unregisters the event handler; base Destroy is not called.
    /// </summary>
    public override void Destroy()
    {
        Use<IContextEventDispatcher>().RemoveHandler("map.islands." + mItemId, this);
    }

    public override bool IsVisible
    {
        get
        {
            // Visible only when the archipelago that lists this island type is the one currently
            // navigated to.
            ArchipelagoDefinition archipelago =
                Use<IDataCenter>().Definitions.Archipelagos.Values.FirstOrDefault(
                    a => a.Islands.Any(b => b.IslandId == Definition.TypeId));
            return (archipelago != null && archipelago.TypeId == Use<INavigationService>().CurrentArchipelago);
        }
    }

    public List<string> Squares { get{ return Definition.Squares;} }
}
