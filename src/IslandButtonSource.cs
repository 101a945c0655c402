/*
 * Drives the island button. It finds the first island whose model is growing or ready and shows it
 * only on the local map. While growing, the button shows a countdown; once ready, it shows the
 * summon label. The button re-evaluates itself whenever a new island model is created in the pool
 * or the tracked island changes state. The constructor subscribes to the pool, so Unsubscribe must
 * run to detach both that handler and the island state handler.
 */
using System;
using UnityEngine;
using System.Linq;
#region using

#endregion using

public class IslandButtonSource : BaseButtonSource
{
    #region Fields
    private const string DEFAULT_ISLAND_EVENT_ICON = "icon_island";
    private const string DEFAULT_ISLAND_EVENT_LAYOUT = "icon_gift_lent_blue";
    /// <summary>
    /// The island currently tracked. Update replaces it on every call, and it is the only island
    /// whose state-change event is subscribed.
    /// </summary>
    private IslandObjectModel _islandModel;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Subscribing here ties this object's lifetime to the pool until Unsubscribe is called.
    /// </summary>
    public IslandButtonSource()
    {
        IGameObjectsPool gameObjectsModel = Locator.GlobalModel.ModelsPool;
        gameObjectsModel.OnObjectCreated += OnObjectCreated;

    }

    #endregion Constructors

    #region Properties

    public override string TimeLeft
    {
        get
        {
            if (_islandModel != null)
            {
                // While growing, GetTimeLeft's TimeSpan is converted to whole milliseconds for the
                // formatter. In any state other than growing or ready, this returns null.
                if (_islandModel.StateId == IslandState.GROWING)
                    return ToolHelper.StringifyTime(Convert.ToInt64(_islandModel.GetTimeLeft().TotalMilliseconds), ToolHelper.SHORT_TIME_SCHEMA, 2);
                if (_islandModel.StateId == IslandState.READY)
                    return Locale.Instance.GetString("summon");
            }
            return null;
        }
    }

    public override void Update()
    {
        // Detaching from the old model before searching again stops a previously tracked island
        // from still triggering Update.
        if (_islandModel != null)
            _islandModel.OnStateIdChanged -= OnIslandStateIdChanged; 
        _islandModel = GetIslandModel();
        // A model can be stored yet invisible when the map is not local. In that case no state
        // handler is attached to it.
        IsVisible = (_islandModel != null && SocialManager.Instance.MapState == MapSocialState.LOCAL_MAP);

        
        if (IsVisible)
        {
            // Removing the handler before adding it keeps repeated Updates from stacking duplicate
            // subscriptions on the same model.
            _islandModel.OnStateIdChanged -= OnIslandStateIdChanged;
            _islandModel.OnStateIdChanged += OnIslandStateIdChanged;
        }

        IconKey = DEFAULT_ISLAND_EVENT_ICON;
        LayoutSpriteName = DEFAULT_ISLAND_EVENT_LAYOUT;
    }

    public override void OnClick()
    {
        // Growing opens the market on this island's type. Ready buys the island type directly. Any
        // other state does nothing.
        if (_islandModel == null) return;
        if (_islandModel.StateId == IslandState.GROWING)
        {
            var view = GuiManager.I.Dialog.ShowDialog<DialogMarketMediatorBase>(null, ShowMethod.AddFront);
            view.Init(null, null, _islandModel.TypeId, true, true, null);
        }
        else if (_islandModel.StateId == IslandState.READY)
        {
            MarketController.I.BuyItem(_islandModel.TypeId);
        }
    }

    public override void Unsubscribe()
    {
        var gameObjectsModel = Locator.GlobalModel.ModelsPool;
        gameObjectsModel.OnObjectCreated -= OnObjectCreated;
        if (_islandModel != null)
        {
            _islandModel.OnStateIdChanged -= OnIslandStateIdChanged;
            _islandModel = null;
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Walks island definitions in their defined order and checks only the first pooled instance of
    /// each type. It returns the first one that is growing or ready, or null if none is.
    /// </summary>
    private IslandObjectModel GetIslandModel()
    {
        var gameObjectsModel = Locator.GlobalModel.ModelsPool;
        foreach (var islandDefinition in Locator.Def.Islands)
        {
            if (gameObjectsModel.HasItemOfType(islandDefinition.TypeId))
            {
                var list = gameObjectsModel.GetItemsIdByType(islandDefinition.TypeId);
                if (list.Count > 0)
                {
                    // The explicit cast throws if the pooled object for an island type is not an
                    // IslandObjectModel.
                    IslandObjectModel islandModel = (IslandObjectModel) gameObjectsModel.GetObjectModel(list.First());
                    if (islandModel != null)
                    {
                        if (islandModel.StateId == IslandState.GROWING
                            || islandModel.StateId == IslandState.READY)
                        {
                            return islandModel;
                        }
                    }
                }
            }
        }
        return null;
    }

    #endregion Methods

    #region Listeners

    /// <summary>
    /// A state change re-runs the whole Update. That may switch to a different island and rewire
    /// the subscription.
    /// </summary>
    private void OnIslandStateIdChanged(ObjectModelStateChangedEvent obj)
    {
        Update();
    }

    private void OnObjectCreated(GameModelEvent obj)
    {
        var gameObjectsModel = Locator.GlobalModel.ModelsPool;
        // Creation of any other model type is ignored.
        if (obj.Model is IslandObjectModel)
            Update();
    }
    #endregion Listeners
}
