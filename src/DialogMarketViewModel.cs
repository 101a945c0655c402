/*
 * Backs the market dialog and announces its closing with a MarketClosedEvent on dispose. On
 * creation it finds the active event that expires last and subscribes a timer for its end, so the
 * event category visibility is re-announced at that point. The other members forward new-label
 * tracking to IMarketNewLabelHandler, check for random eggs and decide whether back navigation is
 * restricted.
 */
using System;
using System.Linq;
using Assets.Scripts.Gui.CrossPromo;

public class MarketClosedEvent : IEvent
{
}

public class DialogMarketViewModel : ViewModelBaseTemp
{
    public DialogMarketViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
    {

        var timeService = this.Use<ITimeProvider>();
        var now = timeService.GetTime();

        // Only events that are active when the dialog is constructed are considered.
        var activeEvents = this.Use<IDataCenter>().Definitions.Events.Values.Where(a => a.IsActive(now));

        var activeEvent = activeEvents.OrderByDescending(a => a.ExpiresDate).FirstOrDefault();

        if (activeEvent != null)
        {
            var expiresIn = activeEvent.ExpiresDate - now;
            // One timer, set for the event that expires last; refreshEnableCategoryEventItemsView
            // is the manual way to re-announce at other times.
            this.Use<ITimersService>().Subscribe(expiresIn, OnEventEndTick, true);
        }

    }

    public void refreshEnableCategoryEventItemsView()
    {
        PropertyChanged(() => EnableCategoryEventItemsView);
    }

    public bool EnableCategoryEventItemsView
    {
        get
        {
            return IsActiveEventsExist();
        }
    }

    public bool RestrictBack
    {
        // Back navigation is restricted while the battle scene is current or the screen map is
        // open.
        get { return this.Use<IScenesController>().CurrentScene == GameScene.Battle || MapService.ScreenMapOpened; }
    }

    public BaseDefinition SelectedItem { get; set; }

    public DialogResult Result { get; set; }

    public IScreenMapServices MapService
    {
        get { return this.Use<IScreenMapServices>(); }
    }

    public ISceneUpdater Updater
    {
        get { return this.Use<ISceneUpdater>(); }
    }

    public bool IsActiveEventsExist()
    {
        return this.Use<IDataCenter>().Definitions.GetFirstActiveEvent() != null;
    }

    private void OnEventEndTick()
    {
        PropertyChanged(() => EnableCategoryEventItemsView);
    }

    public void Save()
    {
        this.Use<IMarketNewLabelHandler>().Save();
    }

    public void MarkElementKnown(ObjectDefinition objectDefinition)
    {
        this.Use<IMarketNewLabelHandler>().MarkElementKnown(objectDefinition);
    }

    public bool ShouldAddNewLable(BaseDefinition item)
    {
        return this.Use<IMarketNewLabelHandler>().ShouldAddNewLable(item);
    }

    public int FindFirstDragonIndex(BaseDefinition[] _items)
    {
        for(int i = 0; i < _items.Length; i++) {
            // Returns the first index whose item is not a random egg, and falls back to 0 when
            // none qualifies or the array is empty. Items that are not a DragonDefinition are
            // passed as null.
            if(!IsRandomEgg( _items[i] as DragonDefinition))//random egg
                return i;
        }
        return 0;
    }
    protected override void OnDispose()
    {
        base.OnDispose();
        // The closing event is published after base disposal has run.
        this.Use<IEventDispatcher>().Publish<MarketClosedEvent>(new MarketClosedEvent());
    }

    public bool IsRandomEgg(DragonDefinition dragonDef)
    {
        var def = Use<IDataCenter>().Definitions;
        return def.IsRandomEgg(dragonDef);
    }

    public bool AnyEggSale()
    {
        // RandomEggs is checked for null before its egg list is tested.
        return Use<IDataCenter>().Definitions.RandomEggs != null && Use<IDataCenter>().Definitions.RandomEggs.eggs.Any();
    }
}
