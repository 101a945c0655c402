/*
 * Runs a carousel of items that active events offer at a sale price. On construction, and again
 * when the soonest-ending active event expires, it rebuilds the list from every active event's
 * MapItemOverrides, selects the first item and schedules the next rebuild. The CurrentItem setter
 * raises change notifications for every dependent label. MoveLeft and MoveRight step through the
 * list without wrapping. A 500 timer refreshes only the time-left label, and the action button
 * buys the current item's definition through the market controller.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;

public class EventItemsViewModel : ViewModelBase
{
    /// <summary>
    /// FillList replaces this list whole rather than editing it, and ItemIndex and the move methods
    /// look up CurrentItem in the list as it now stands.
    /// </summary>
    private List<EventItemInfo> _eventItemsInfosList = new List<EventItemInfo>();
    private EventItemInfo _currentItem;

    public EventItemsViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {
        UpdateEvents();
        this.Use<ITimersService>().Subscribe(500, OnTick);
    }

    private void UpdateEvents()
    {
        FillList();

        // After each rebuild the selection resets to the first item.
        var item = _eventItemsInfosList.FirstOrDefault();
        // Clears CurrentItem when the new list is empty.
        CurrentItem = item;
        if (item == null)
        {
            return;
        }
        // The earliest-expiring active event sets the next rebuild delay: expiry 1000 at time 940
        // schedules UpdateEvents after 60.
        var ev = ActiveEvents.OrderBy(e => e.ExpiresDate).FirstOrDefault();
        if (ev != null)
        {
            var time = ev.ExpiresDate - Use<ITimeProvider>().GetTime();
            this.Use<ITimersService>().Subscribe(time, UpdateEvents, true);
        }
    }

    public string ItemLabel
    {
        get
        {
            return CurrentItem != null ? Locale.Get(CurrentItem.Definition.Name) : string.Empty;
        }
    }

    public int ItemIndex
    {
        get
        {
            // Gives -1 when no item is selected.
            return _eventItemsInfosList.IndexOf(CurrentItem);
        }
    }

    public string SalePercentLabel
    {
        get
        {
            var balance = CurrentItem != null ? CurrentItem.Definition.BuyCost.RealBalance : 0;
            // Both an empty selection and a base price of 0 give an empty label. Base 200 with
            // sale 150 gives (50/200)*100 = 25, shown as "25%"; Math.Round rounds halves to even.
            if (balance == 0)
            {
                return string.Empty;
            }
            return string.Format("{0}%", System.Math.Round((balance - CurrentItem.Real) / (double)balance * 100));
        }
    }

    public bool SaleGameObjectEnable
    {
        get
        {
            var balance = CurrentItem != null ? CurrentItem.Definition.BuyCost.RealBalance : 0;
            if (balance == 0)
            {
                return false;
            }
            // The sale badge stays hidden when the sale price equals the base price.
            if (balance - CurrentItem.Real == 0)
            {
                return false;
            }
            return true;
        }
    }

    public string RealCostLabel
    {
        get
        {
            return CurrentItem != null ? CurrentItem.Real.ToString() : string.Empty;
        }
    }


    public string TextureKey
    {
        get
        {
            return CurrentItem != null ? CurrentItem.Texture : string.Empty;
        }
    }

    public string EventTimeLeftLabel
    {
        get
        {
            return CurrentItem != null? CurrentItem.TimeLeft(Use<ITimeProvider>().GetTime()) : string.Empty;
        }
    }

    void FillList()
    {
        List<EventItemInfo> itemsList = new List<EventItemInfo>();
        foreach (var @event in ActiveEvents)
        {
            // Each override becomes one item: the override's RealBalance is the sale price, the
            // definition named by AffectedDef supplies the base price and icon, and the event
            // supplies the expiry.
            itemsList.AddRange(@event.MapItemOverrides.Select(a => new EventItemInfo(a.Value.BuyCost.RealBalance, Use<IDataCenter>().Definitions.GetDefinition<ObjectDefinition>(a.Value.AffectedDef), @event)));
        }
        _eventItemsInfosList = itemsList;
    }

    public int EventItemsCount
    {
        get
        {
            return _eventItemsInfosList.Count;
        }
    }

    public bool FrameBackgroundObjectEnable  
    {
        get
        {
            return EventItemsCount > 1;
        }
    }

    List<EventDefinition> ActiveEvents
    {
        get
        {
            var eventDefinitions = Use<IDataCenter>().Definitions.Events.Values;
            // Each definition is tested for activity against the time provider's current time.
            IEnumerable<EventDefinition> events = eventDefinitions.Where(a => a.IsActive(Use<ITimeProvider>().GetTime()));
            return events.ToList();
        }
    }

    public EventItemInfo CurrentItem
    {
        get { return _currentItem; }
        private set
        {
            _currentItem = value;
            // The count and frame flags are notified here too, because the list changes only in
            // UpdateEvents, right before CurrentItem is set.
            PropertyChanged(() => ItemLabel);
            PropertyChanged(() => ItemIndex);
            PropertyChanged(() => SalePercentLabel);
            PropertyChanged(() => SaleGameObjectEnable);
            PropertyChanged(() => RealCostLabel);
            PropertyChanged(() => TextureKey);
            PropertyChanged(() => EventItemsCount);
            PropertyChanged(() => FrameBackgroundObjectEnable);
        }
    }

    public void MoveRight()
    {
        if (CurrentItem == null)
        {
            return;
        }
        var index = _eventItemsInfosList.IndexOf(CurrentItem) + 1;
        // At the last item, moving right does nothing rather than wrapping to the start.
        if (index >= _eventItemsInfosList.Count)
        {
            return;
        }
        CurrentItem = _eventItemsInfosList[index];
    }

    public void MoveLeft()
    {
        if (CurrentItem == null)
        {
            return;
        }
        var index = _eventItemsInfosList.IndexOf(CurrentItem) - 1;
        if (index < 0)
        {
            return;
        }
        CurrentItem = _eventItemsInfosList[index];
    }

    public void ActionButtonClick()
    {
        if (CurrentItem == null)
        {
            return;
        }
        Use<IMarketController>().BuyItem(CurrentItem.Definition);
    }

    private void OnTick()
    {
        // Each tick only re-raises the countdown label; item data changes only on rebuilds.
        PropertyChanged(() => EventTimeLeftLabel);
    }
}

/// <summary>
/// Holds one carousel entry: its sale price, the affected definition and the event whose expiry
/// drives the countdown.
/// </summary>
public class EventItemInfo
{
    public EventItemInfo(long real, ObjectDefinition definition, EventDefinition eventDefinition)
    {
        Real = real;
        Definition = definition;
        EventDefinition = eventDefinition;
    }

    public long Real { get; private set; }

    public ObjectDefinition Definition { get; set; }

    EventDefinition EventDefinition { get; set; }

    public string Name
    {
        get { return Definition.Name; }
    }

    public string Texture
    {
        get { return Definition.IconId; }
    }

    public string TimeLeft(double time)
    {
        // Time left is the event's ExpiresDate minus the given time, formatted with the short time
        // schema.
        return ToolHelper.StringifyTime(EventDefinition.ExpiresDate - time, ToolHelper.SHORT_TIME_SCHEMA, 2);
    }
}
