/*
 * Holds the client-side state of one item placed on the map: its grid cell, its rotation and its
 * upgrade timestamps, layered over the generic state machine of ObjectModel. Parse fills these
 * fields from a hash and then registers the model with the context event dispatcher under the
 * item's key. After that, HandleContextEvent applies server pushes and raises the matching events,
 * and Destroy removes the registration. GridBounds derives the footprint from the definition,
 * rotation and position. A per-archipelago cache of free-space rects is filled by CanTransferTo
 * and emptied whenever the coordinates change.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapObjectModel : ObjectModel<MapObjectDefinition>, ITickable, IMapObjectModel, ISpeedUpCompatible, IMovableObject
{
    #region CONSTRUCTOR
    
    /// <summary>
    /// ObjectModel's constructor only stores the definition's type id and does not read the hash,
    /// so every other field stays zero until Parse is called.
    /// </summary>
    public MapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash) : base(definition, container, hash) { }
    
    #endregion

    #region GRID

    /// <summary>
    /// Grid position in map cells, set by Parse or a coords event and copied into GridBounds each
    /// time it is read.
    /// </summary>
    private int mGridX;
    private int mGridY;
    // rotation
    private int mRotation;

    /// <summary>
    /// Map rect, determined by mapitem's object
    /// </summary>
    private MapRect mGridBounds;

    // upgrading 
    // if timer is alive, means mapitem is upgrading
    protected long mUpgradeStartDate;
    /// <summary>
    /// Upgrade timestamps in the time provider's milliseconds, since the speed-up code divides
    /// their difference by 3600000 to get hours; a nonzero start date means an upgrade has begun.
    /// </summary>
    protected long mUpgradeExpiresDate;

    #endregion

    // Events

    public event Action<MapObjectModelEvent> OnRotationChanged;
    /// <summary>
    /// Each event is raised by HandleContextEvent after the matching field has been updated, so
    /// handlers read the new values through the event's model.
    /// </summary>
    public event Action<MapObjectModelEvent> OnCoordsChanged;
    public event Action<MapObjectModelEvent> OnUpgradeStarted;
    public event Action<MapObjectModelEvent> OnUpgradeComplete;

    #region LAZY SERVICES

    /// <summary>
    /// The service is looked up from the container on every access rather than stored.
    /// </summary>
    protected IQuestHintAction QuestHintService
    {
        get { return Use<IQuestHintAction>(); }
    }

    protected INavigationService NavigationService
    {
        get { return Use<INavigationService>(); }
    }

    #endregion

    /// <summary>
    /// True when the current state's definition says so, or when an upgrade has a start date but no
    /// expiry while the item is in its last state. StateId is used as an index into States, so it
    /// must be in range.
    /// </summary>
    public virtual bool HasOnClickAction
    {
        get
        {
            return Definition.States[StateId].HasOnClickAction ||
                   (UpgradeStartDate != 0 && UpgradeExpiresDate == 0 && StateId == Definition.States.Count - 1);
        }
    }
    
    #region PARSE

    public override void Parse(AJSValue hash)
    {
        // parse common specification
        base.Parse(hash);

        
      

        // Each block runs only when its key is present, so a partial hash leaves the other fields
        // unchanged; a missing x or y inside coords reads as 0.
        if (hash.HasProperty("coords"))
        {
            AJSValue coords = hash["coords"];
            mGridX = coords.HasProperty("x") ? coords["x"].AsInt : 0;
            mGridY = coords.HasProperty("y") ? coords["y"].AsInt : 0;

            // A new position invalidates every cached free-space rect, because the entry for the
            // current archipelago is the item's own bounds.
            _foundFreeSpace.Clear();
        }

        if (hash.HasProperty("rotation"))
        {
            mRotation = hash.HasProperty("rotation") ? hash["rotation"].AsInt : 0;
        }

        if (hash.HasProperty("upgrade"))
        {
            AJSValue upgrade = hash["upgrade"];
            // Dates arrive as numbers and are truncated to long; an absent key inside upgrade
            // resets that field to 0.
            mUpgradeStartDate = upgrade.HasProperty("upgrade_start_date") ? (long)upgrade["upgrade_start_date"].AsNumber : 0;
            mUpgradeExpiresDate = upgrade.HasProperty("upgrade_expires_date") ? (long)upgrade["upgrade_expires_date"].AsNumber : 0;
        }

        // The key uses mItemId, which the base Parse call has just set, so this registration must
        // come after it; Destroy removes the same key.
        Use<IContextEventDispatcher>().AddHandler("map.items." + mItemId, this, true);
    }

    #endregion

    /// <summary>
    /// Grid X maps to world X and grid Y to world Z, with height 0.
    /// </summary>
    public Vector3 Position{
        get{
            return new Vector3(GridX, 0, GridY);
        }
    }

    public int Rotation {
        get {
            return mRotation;
        }
        set {
            mRotation = value;
        }
    }

    private int GridX {
        get {
            return mGridX;
        }
    }

    private int GridY {
        get {
            return mGridY;
        }
    }

    public long UpgradeStartDate
    {
        get
        {
            return mUpgradeStartDate;
        }
    }

    public long UpgradeExpiresDate
    {
        get
        {
            return mUpgradeExpiresDate;
        }
    }

    /// <summary>
    /// One MapRect instance is reused, so callers holding an earlier result see it change. Once an
    /// upgrade has started, the size comes from the upgrade definition. Rotation 1 or 3 swaps the
    /// sizes, so a 3x2 definition at rotation 1 gives Width 2 and Height 3. If the chosen
    /// definition is null or lacks a size, the previous values, including X and Y, are returned
    /// unchanged.
    /// </summary>
    public MapRect GridBounds {
        get {

            if (mGridBounds == null) {
                mGridBounds = new MapRect();
            }

            MapObjectDefinition mapObjectTypeDefinition;
            
            if(UpgradeStartDate != 0){
                mapObjectTypeDefinition = _definition.UpgradeTypeDef;
            }
            else{
                mapObjectTypeDefinition = _definition;
            }
            
            if (mapObjectTypeDefinition != null) {

                var isTransposedView = (Rotation == 1) || (Rotation == 3);

                if (mapObjectTypeDefinition.Width.HasValue && mapObjectTypeDefinition.Height.HasValue)
                {
                    mGridBounds.Width = isTransposedView ? mapObjectTypeDefinition.Height.Value : mapObjectTypeDefinition.Width.Value;
                    mGridBounds.Height = isTransposedView ? mapObjectTypeDefinition.Width.Value : mapObjectTypeDefinition.Height.Value;

                    mGridBounds.X = mGridX;
                    mGridBounds.Y = mGridY;
                }
            }

            return mGridBounds;
        }
    }

    /// <summary>
    /// Both quest-hint properties forward to the service from the container instead of storing
    /// anything in this model.
    /// </summary>
    public bool NeedQuestHint
    {
        get { return QuestHintService.NeedQuestHint; }
        set { QuestHintService.NeedQuestHint = value; }
    }

    public QuestHintCases QuestHintCases
    {
        get { return QuestHintService.QuestHintCase; }
        set { QuestHintService.QuestHintCase = value; }
    }

    /// <summary>
    /// The base version returns a new empty dictionary on each call; subclasses can override it to
    /// supply click parameters.
    /// </summary>
    public virtual Dictionary<string, object> GetClickParams(IGameObjectsPool model)
    {
        return new Dictionary<string, object>();
    }

    #region ObjectModel impl

    /// <summary>
    /// Index 2 of the split path holds the item id and index 3 holds the command. The base call
    /// already checks the length and the id and handles state commands, so a path for another item
    /// throws before any map command is applied.
    /// </summary>
    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        // parse common event args
        base.HandleContextEvent(splitPropertyName, propertyValue);

        if (splitPropertyName.Length < 4)
            throw new Exception("Not enough data to handle context event!");

        int itemId = Convert.ToInt32(splitPropertyName[2]);
        if (itemId != mItemId)
            throw new Exception(string.Format("Improper item_id: received = '{0}', expected = '{1}'", itemId, mItemId));


        string command = splitPropertyName[3];
        // Rotation is tested on its own, while coords, upgrade and type_id form a single else-if
        // chain.
        if (command == "rotation")
        {
            mRotation = propertyValue.AsInt;

            if (null != OnRotationChanged) {
                OnRotationChanged(new MapObjectModelEvent(this));
            }
        }

        if (command == "coords")
        {
            // Both x and y must be present here, unlike Parse, which defaults them to 0.
            int x = propertyValue["x"].AsInt;
            int y = propertyValue["y"].AsInt;

            mGridX = x;
            mGridY = y;

            _foundFreeSpace.Clear();

            if (null != OnCoordsChanged)
            {
                OnCoordsChanged(new MapObjectModelEvent(this));
            }

        }
        else if (command == "upgrade")
        {
                // Only the dates present in the push are overwritten, so a push that carries just
                // the expiry keeps the stored start.
                if (propertyValue.HasProperty("upgrade_start_date"))
                {
                    mUpgradeStartDate = (long)propertyValue.GetProperty("upgrade_start_date").AsNumber;
                }
                if (propertyValue.HasProperty("upgrade_expires_date"))
                {
                    mUpgradeExpiresDate = (long) propertyValue.GetProperty("upgrade_expires_date").AsNumber;
                }

                // The event fires only for a started upgrade whose expiry is not before its start:
                // start 1000 with expiry 5000 fires, while start 0 does not.
                if (mUpgradeExpiresDate >= mUpgradeStartDate && mUpgradeStartDate != 0)
                {
                    if (null != OnUpgradeStarted)
                        OnUpgradeStarted(new MapObjectModelEvent(this));
                }
        }
        else if (command == "type_id")
        {
            // Completion switches mTypeId to the upgrade type, and because _definition is looked
            // up by mTypeId, every later Definition read comes from the new type. The push throws
            // if the item is not upgradable or if the id differs from the definition's upgrade
            // type.
            if (!_definition.Upgradable)
                throw new Exception("Item is not upgradable");

            string typeId = propertyValue.AsString;
            if (typeId != _definition.UpgradeTypeId)
                throw new Exception("Wrong upgrade type");

            mTypeId = typeId;

            if (null != OnUpgradeComplete)
                OnUpgradeComplete(new MapObjectModelEvent(this));
        }
    }

    /// <summary>
    /// Only the dispatcher registration made in Parse is removed here.
    /// </summary>
    public override void Destroy()
    {
        Use<IContextEventDispatcher>().RemoveHandler("map.items." + mItemId, this);
    }

    #endregion    

    public MapObjectDefinition Definition {
        get { return _definition; }
    }


    /// <see cref="ITickable.CanSpeedupState"/>
    public override bool CanSpeedUpState()
    {
        // Either an active base state timer or a started upgrade whose expiry is not before its
        // start allows a speed-up.
        return base.CanSpeedUpState() || ((mUpgradeStartDate != 0 && mUpgradeExpiresDate >= mUpgradeStartDate));
    }

    /// <see cref="ITickable.CalculateSpeedUpCost"/>
    public override GameCurrency CalculateSpeedUpCost()
    {
        if (mUpgradeStartDate != 0 && mUpgradeExpiresDate >= mUpgradeStartDate)
        {
            // The cost is the whole hours left, rounded up: 90 minutes (5,400,000 ms) gives 1.5,
            // which becomes 2. An expiry at least an hour in the past rounds to a negative number
            // and returns null, while one less than an hour past costs 0.
            var hoursLeft = (int)Mathf.Ceil((float)(UpgradeExpiresDate - TimeProvider.Instance.GetTime()) / 3600000.0f);

            if (hoursLeft < 0)
                return null;

            var useCost = new GameCurrency();
            useCost.Set("real_balance", hoursLeft);
            return useCost;
        }
        else
            return base.CalculateSpeedUpCost();
    }

    /// <see cref="ITickable.IsInUpgradableState"/>
    public virtual bool IsInUpgradableState()
    {
        // An item is upgradable only when no upgrade has started and its state id is 2 or more.
        return (mUpgradeStartDate == 0) && (mStateId >= 2);
    }

    /// <see cref="ITickable.IsUpgrading"/>
    public virtual bool IsUpgrading()
    {
        // An upgrade runs while its start is before its expiry and the expiry has not yet been
        // reached, judged against TimeProvider.Instance.
        return UpgradeStartDate != 0 && UpgradeStartDate < UpgradeExpiresDate && UpgradeExpiresDate >= TimeProvider.Instance.GetTime();
    }

    /// <see cref="ITickable.IsBlocked"/>
    public override bool IsBlocked
    {
        get
        {
            // A running upgrade blocks the item and takes priority over the base processing
            // message.
            return IsUpgrading() || base.IsBlocked;
        }
    }

    /// <see cref="ITickable.BlockedMessage"/>
    public override string BlockedMessage
    {
        get
        {
            return IsUpgrading() ? "block_upgrading" : base.BlockedMessage;
        }
    }

    /// <see cref="ITickable.TimeToNextState"/>
    public override TimeSpan TimeToNextState
    {
        get
        {
            // The base timer is returned when it is nonzero and no upgrade is running. During an
            // upgrade, the remaining upgrade milliseconds are integer-divided into whole seconds
            // and replace it; otherwise the base value, possibly zero, is returned.
            TimeSpan timespan = base.TimeToNextState;
            if (timespan.TotalSeconds != 0 && !IsUpgrading())
                return timespan;

            if (IsUpgrading())
                timespan = TimeSpan.FromSeconds((UpgradeExpiresDate - TimeProvider.Instance.GetTime()) / 1000);

            return timespan;
        }
    }


    /// <summary>
    /// After the base update, buyable items send a completion notification: state 1 sends one with
    /// a delay of 0, and state 0 sends one delayed by the time left until the state expires,
    /// skipped when that is not positive. This code runs even when the base ignored an unchanged
    /// id, which is what happens during Parse.
    /// </summary>
    protected override void SetStateId(int value)
    {
        base.SetStateId(value);

        // Buildings notification
        if (Definition.Buyable)
        {
            if(mStateId == 1)
                this.Use<INotificationManager>().MakeNotification(NotificationType.BUILDING_COMPLETE, mItemId, _definition.Name, 0);
            
            if (mStateId == 0)
            {
                var t = (StateExpiresDate - TimeProvider.Instance.GetTime());
                if(t > 0)
                    this.Use<INotificationManager>().MakeNotification(NotificationType.BUILDING_COMPLETE, ItemId, Definition.Name, t);
            }
        }
    }

    /// <summary>
    /// The method fills the cache for the archipelago and reports whether a rect was stored. For
    /// the current archipelago it always stores the item's own non-null bounds.
    /// </summary>
    public override bool CanTransferTo(string archipelagoId)
    {
        DetermineAndKeepMapObjectPosition(archipelagoId);

        return _foundFreeSpace[archipelagoId] != null;
    }

    private void DetermineAndKeepMapObjectPosition(string archipelagoId)
    {
        var currentArchipelago = NavigationService.CurrentArchipelago;
        if (currentArchipelago == archipelagoId)
        {
            _foundFreeSpace[archipelagoId] = GridBounds;
            return;
        }

        // For other archipelagos, the shared map logic searches for space, and a null result makes
        // CanTransferTo return false.
        _foundFreeSpace[archipelagoId] = Use<ISharedLogicQuery>().Map.FindFreeSpaceForMapItem(ItemId, archipelagoId);
    }

    /// <summary>
    /// Cache keyed by archipelago id, cleared on any coordinate change.
    /// </summary>
    private readonly Dictionary<string, MapRect> _foundFreeSpace = new Dictionary<string, MapRect>();

    /// <summary>
    /// Falls back to the current bounds when CanTransferTo has not filled an entry for that
    /// archipelago.
    /// </summary>
    public MapRect GetFoundFreeSpace(string archipelagoId)
    {
        return _foundFreeSpace.ContainsKey(archipelagoId)? _foundFreeSpace[archipelagoId] : GridBounds;
    }

    /// <summary>
    /// Always the item's own id, so this never returns null.
    /// </summary>
    public int? ItemToSelectId
    {
        get { return ItemId; }
    }

    public Dictionary<string, object> QuestServiceParams
    {
        get { return QuestHintService.Params; }
    }

    public IQuestHintPool QuestHintPool
    {
        get { return QuestHintService.Pool; }
    }
}
