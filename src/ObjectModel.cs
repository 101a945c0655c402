/*
 * Generic base for an object held by the data center, storing its item id, type id, a numeric
 * state with start and expiry timestamps, and a view state. The definition is fetched by type id
 * on each access, so changing mTypeId switches it. Parse builds the fields from a hash and
 * HandleContextEvent applies server updates, both going through SetStateId, which raises
 * OnStateIdChanged. The timer members compare the timestamps with the time provider to decide
 * processing, speed-up cost and the time to the next state.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;

public abstract class ObjectModel<T> : AContextEventHandler, ITickable, IObjectModel, ISpeedUpCompatible where T : ObjectDefinition
{
    #region Construction

    /// <summary>
    /// Only the type id is taken from the definition; the hash and every other field wait for
    /// Parse.
    /// </summary>
    protected ObjectModel(T definition, IServiceContainer container, AJSValue hash)
        : base(container)
    {
        mTypeId = definition.TypeId;
    }

    public abstract void Destroy();
    #endregion

    #region Events

    public event Action<ObjectModelEvent> OnViewStateIdChanged;
    public event Action<ObjectModelStateChangedEvent> OnStateIdChanged;
    public event Action<ITickable> OnTimeChanged;
    #endregion

    #region Definitions

    /// <summary>
    /// Looked up on every read, returning whatever the data center holds for the current mTypeId.
    /// </summary>
    protected T _definition
    {
        get { return Use<IDataCenter>().Definitions.GetDefinition<T>(mTypeId); }
    }

    #endregion

    #region Fields

    protected int mItemId;
    protected string mTypeId;
    protected int mStateId;
    protected int mViewStateId;
    /// <summary>
    /// Timestamps in milliseconds, since the hour and second conversions divide by 3600000 and
    /// 1000; 0 means unset.
    /// </summary>
    protected long mStateStartDate;
    protected long mStateExpiresDate;
    #endregion

    #region Parsing

    public virtual bool IsBlocked
    {
        get { return IsProcessing();}
    }

    public virtual string BlockedMessage
    {
        get { return IsProcessing() ? "block_processing" : string.Empty; }
    }

    /// <summary>
    /// A null hash is ignored, and a missing type_id or item_id throws before any field changes.
    /// </summary>
    public virtual void Parse(AJSValue hash)
    {
        if (hash == null) return;

        if (!hash.HasProperty("type_id")) throw new Exception("\\_instance\\ argument must contain a \\type_id\\ parameter!");
        if (!hash.HasProperty("item_id")) throw new Exception("\\_instance\\ argument must contain a \\item_id\\ parameter!");

        mItemId = hash["item_id"].AsInt;
        mTypeId = hash["type_id"].AsString;

        if (hash.HasProperty("state"))
        {
            var state = hash["state"];
            if (state.HasProperty("state_start_date")) mStateStartDate = Convert.ToInt64(state["state_start_date"].AsNumber);
            // The expiry is read only when it is numeric, so a non-number keeps the previous
            // value.
            if (state.HasProperty("state_expires_date") && state["state_expires_date"].IsNumber) 
                mStateExpiresDate = Convert.ToInt64(state["state_expires_date"].AsNumber);

            if (state.HasProperty("state_id"))
            {
                mStateId = state["state_id"].AsInt;
                // mStateId is assigned first, so SetStateId sees no change and raises no event;
                // the view state is then chosen below.
                SetStateId(mStateId);

                StateDefinition stateDefinition = _definition.States[mStateId];
                if (stateDefinition.Views.Count > 1)
                {
                    // The elapsed fraction of the state's duration; with no duration the divisor
                    // is 1, so the raw elapsed milliseconds are used.
                    var time = (double)(Use<ITimeProvider>().GetTime() - mStateStartDate)/(stateDefinition.Duration ?? 1);
                    double duration = 0;
                    int i;
                    // The loop sums the views' relative durations until the sum reaches the
                    // elapsed fraction, so shares of 0.5 and 0.5 with a fraction of 0.7 pick the
                    // second view. If the sum never reaches it, the index ends one past the end
                    // and is stepped back to the last view.
                    for (i = 0; i <= stateDefinition.Views.Count-1; ++i)
                    {
                        duration += stateDefinition.Views[i].RelativeDuration;
                        if (duration >= time) break;
                    }
                    if (i > stateDefinition.Views.Count - 1) i--;
                    mViewStateId = stateDefinition.Views[i].ViewStateId;
                }
                else
                {
                    // A single-view state uses its first view; a state with no views throws here.
                    mViewStateId = stateDefinition.Views[0].ViewStateId;
                }
            }
        }
    }

    #endregion

    #region Event handling

    /// <summary>
    /// Index 2 of the path must be this item's id and index 3 the command; a short path or another
    /// item's id throws, as does a non-numeric id.
    /// </summary>
    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName.Length < 4)
            throw new Exception("Not enough data to handle context event!");

        int itemId = Convert.ToInt32(splitPropertyName[2]);
        if (itemId != mItemId)
            throw new Exception(string.Format("Improper item_id: received = '{0}', expected = '{1}'", itemId, mItemId));

        
        string command = splitPropertyName[3];
        if (command == "state")
        {
            // A full state object replaces both dates and the id. OnTimeChanged fires only when
            // the id stays the same but the expiry has moved, since an id change is reported
            // through SetStateId.
            if (splitPropertyName.Length == 4)
            {
                long prevExpirationDate = mStateExpiresDate;
                mStateExpiresDate = Convert.ToInt64(propertyValue["state_expires_date"].AsNumber);
                mStateStartDate = Convert.ToInt64(propertyValue["state_start_date"].AsNumber);

                int stateId = propertyValue["state_id"].AsInt;
                if (mStateId == stateId && prevExpirationDate != mStateExpiresDate)
                    StateTimeChanged();

                SetStateId(stateId);
            }
            else if (splitPropertyName[4] == "state_expires_date")
            {
                // A lone expiry field updates only that date and always raises OnTimeChanged.
                mStateExpiresDate = Convert.ToInt64(propertyValue.AsNumber);
                StateTimeChanged();
            }
        }
    }
    #endregion

    #region Event invocation

    protected virtual void StateTimeChanged()
    {
        if (OnTimeChanged != null) OnTimeChanged(this);
    }

    protected void StateIdChanged(ObjectModelStateChangedEvent _event)
    {
        if (OnStateIdChanged != null) OnStateIdChanged(_event);
    }

    protected void ViewStateIdChanged(ObjectModelEvent _event)
    {
        if (OnViewStateIdChanged != null) OnViewStateIdChanged(_event);
    }
    #endregion



    #region IModelBase implementation

    public int ItemId { get { return mItemId; } }
    public string TypeId { get { return mTypeId; } }

    #endregion

    #region IObjectModel implementation

    public Type DefType
    {
        get { return typeof(T); }
    }

    /// <summary>
    /// Returns the definition when T1 is T or one of its bases, and null otherwise, even if the
    /// instance actually has the more derived type.
    /// </summary>
    public T1 GetDefinition<T1>() where T1 : ObjectDefinition
    {
        return (typeof (T1).IsAssignableFrom(typeof (T))) ? (this.Definition as T1) : null;
    }

    public T Definition
    {
        get { return _definition; }
    }

    public int StateId { get { return mStateId; } }

    public int ViewStateId { get { return mViewStateId; } }

    
    /// <summary>
    /// An unchanged id is ignored. Otherwise the view is reset to the new state's first view before
    /// the event carrying the previous id is raised; an id outside the definition's states throws.
    /// </summary>
    protected virtual void SetStateId(int value)
    {
        if (mStateId == value) return;
        
        int prevStateId = mStateId;

        mStateId = value;
        mViewStateId = _definition.States[mStateId].Views[0].ViewStateId;

        StateIdChanged(new ObjectModelStateChangedEvent(this, prevStateId));
    }

    /// <summary>
    /// OnViewStateIdChanged is raised only when the value actually changes.
    /// </summary>
    public virtual void SetViewStateId(int _value)
    {
        if (mViewStateId == _value) return;
        mViewStateId = _value;
        ViewStateIdChanged(new ObjectModelEvent(this));
    }

    public long StateStartDate
    {
        get { return mStateStartDate; }
    }

    public long StateExpiresDate
    {
        get { return mStateExpiresDate; }
    }

    #endregion

    #region SpeedUp

    /// <see cref="ISpeedUpCompatible<T>.WaitTime"/>
    TimeSpan ISpeedUpCompatible.WaitTime
    {
        get { return TimeToNextState; }
    }

    /// <see cref="ISpeedUpCompatible<T>.Cost"/>
    int ISpeedUpCompatible.Cost
    {
        get { return BuyNextStateCost; }
    }

    /// <see cref="ITickable.CanSpeedupState"/>
    public virtual bool CanSpeedUpState()
    {
        // An out-of-range state cannot be sped up. Otherwise the state must allow it, have a set
        // expiry not before its start, and have a non-null cost, meaning the expiry is less than
        // an hour in the past.
        if (mStateId >= _definition.States.Count) return false;
        return !_definition.States[mStateId].CantSpeedUp &&
                mStateExpiresDate != 0 && mStateExpiresDate >= mStateStartDate &&
                CalculateSpeedUpCost() != null;
    }

    /// <see cref="ITickable.CalculateSpeedUpCost"/>
    public virtual GameCurrency CalculateSpeedUpCost()
    {
        StateDefinition state = Definition.States[StateId];
        if (state.CantSpeedUp)
        {
            throw new Exception("State could not be speed up");
        }

        // Hours left, rounded up, so 2.1 hours gives 3; an expiry at least an hour past gives
        // null. States marked as not speed-upable throw, so CanSpeedUpState should be checked
        // first.
        var hoursLeft = (int)Math.Ceiling((float)(StateExpiresDate - Use<ITimeProvider>().GetTime()) / 3600000.0f);

        if (hoursLeft < 0)
        {
            return null;
        }

        var useCost = new GameCurrency();
        useCost.Set("real_balance", hoursLeft);
        return useCost;
    }

    /// <see cref="ITickable.IsProcessing"/>
    public virtual bool IsProcessing()
    {
        // additional check i think..
        return (StateStartDate != 0 && StateStartDate < StateExpiresDate && StateExpiresDate >= Use<ITimeProvider>().GetTime());
    }

    /// <see cref="ITickable.IsAvailable"/>
    public virtual bool IsAvailable()
    {
        // Only states 2 and 5 count as available.
        return (mStateId == 2 || mStateId == 5);
    }

    /// <see cref="ITickable.TimeToNextState"/>
    public virtual TimeSpan TimeToNextState
    {
        // The remaining milliseconds are integer-divided into whole seconds, so 2,500 ms left
        // gives 2 seconds; outside processing the result is zero.
        get
        {
            TimeSpan timeSpan;
            if (IsProcessing())
            {
                // state is in processing status
                timeSpan = TimeSpan.FromSeconds((StateExpiresDate - Use<ITimeProvider>().GetTime()) / 1000);
            }
            else
            {
                // state processing is completed
                timeSpan = TimeSpan.FromSeconds(0);
            }
            return timeSpan;
        }
    }

    public ObjectDefinition DefinitionBase { get { return Definition; } }

    public int BuyNextStateCost
    {
        get
        {
            // Whole hours rounded up from the remaining time, so 61 minutes gives 2 and no time
            // left gives 0.
            return (int)Math.Ceiling(TimeToNextState.TotalHours);
        }
    }

    #endregion

    #region toString

    public override string ToString()
    {
        return base.ToString() + " - item_id = " + ItemId + " - type_id = " + TypeId;
    }

    #endregion

    /// <summary>
    /// Base objects cannot move to another archipelago; MapObjectModel overrides this.
    /// </summary>
    public virtual bool CanTransferTo(string archipelagoId)
    {
        return false;
    }

    #region ITickable

    /// <summary>
    /// Name and parameters of the tick command; CommandParams builds a new dictionary from the
    /// current state on every read.
    /// </summary>
    public virtual string CommandName { get { return "tick"; } }
    public Dictionary<string, object> CommandParams
    {
        get
        {
            return new Dictionary<string, object>()
                {
                    {"item_id", ItemId},
                    {"type_id", TypeId},
                    {"state_id", StateId},
                    {"category", _definition.Category}
                };
        }
    }

    public long ExpiresDate
    {
        get { return StateExpiresDate; }
    }

    public bool IsTicking
    {
        // Ticking needs a set start date and an expiry not before it; unlike IsProcessing, it
        // ignores the current time.
        get { return mStateExpiresDate >= mStateStartDate && mStateStartDate != 0; }
    }

    public bool IsBatchRequiredOnTick
    {
        get { return false; }
    }

    #endregion

    public virtual bool IsVisible
    {
        // Visible only when the archipelago index lists this item under the archipelago currently
        // being viewed.
        get { return Use<IDataCenter>().ArchipelagosIndex.HasItem(Use<INavigationService>().CurrentArchipelago, ItemId); }
    }
}
