/*
 * Represents an egg in transfer as an inert object model. Apart from the id, type id and
 * definition passed to the constructor, every member returns a fixed value or does nothing. It
 * reports state 0, zero wait and cost, no command and no availability, and this class never raises
 * the events it declares.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EggInTransferObjectModel : IObjectModel, ITickable, ISpeedUpCompatible, IMovableObject
{
    public EggInTransferObjectModel(int itemId, string typeId,
        ObjectDefinition definition)
    {
        ItemId = itemId;
        TypeId = typeId;
        DefinitionBase = definition;
    }

    /// <summary>
    /// The explicit speed-up members map onto TimeToNextState and BuyNextStateCost, so both are
    /// zero.
    /// </summary>
    TimeSpan ISpeedUpCompatible.WaitTime
    {
        get { return TimeToNextState; }
    }

    int ISpeedUpCompatible.Cost
    {
        get { return BuyNextStateCost; }
    }

    public int ItemId { get; private set; }
    public string TypeId { get; private set; }
    /// <summary>
    /// Null when no definition was supplied.
    /// </summary>
    public Type DefType { get { return DefinitionBase != null ? DefinitionBase.GetType() : null; } }
    public int StateId { get { return 0; } }
    public TimeSpan TimeToNextState { get { return TimeSpan.Zero; } }
    public ObjectDefinition DefinitionBase { get; private set; }
    public bool IsVisible { get { return true; } }


    public int BuyNextStateCost { get { return 0; } }
    public int ViewStateId { get { return 0; } }
    public long StateStartDate { get { return 0; } }
    public long StateExpiresDate { get { return 0; } }
    public string BlockedMessage { get { return null; } }
    public string CommandName { get { return null; } }
    public Dictionary<string, object> CommandParams { get { return null; } }
    public long ExpiresDate { get { return 0; } }
    public bool IsTicking { get { return false; } }
    public bool IsBatchRequiredOnTick { get { return false; } }
    public int? ItemToSelectId { get { return null; } }
    public event Action<ObjectModelEvent> OnViewStateIdChanged;
    public event Action<ObjectModelStateChangedEvent> OnStateIdChanged;
    public event Action<ITickable> OnTimeChanged;

    /// <summary>
    /// Returns null when the definition is not a T.
    /// </summary>
    public T GetDefinition<T>() where T : ObjectDefinition
    {
        return DefinitionBase as T;
    }

    public void Destroy()
    {
    }

    public bool CanSpeedUpState()
    {
        return false;
    }

    public bool IsProcessing()
    {
        return false;
    }

    public bool IsAvailable()
    {
        return false;
    }

    public void SetViewStateId(int i)
    {
    }

    /// <summary>
    /// Transfer is refused for every archipelago.
    /// </summary>
    public bool CanTransferTo(string archipelagoId)
    {
        return false;
    }
    /// <summary>
    /// Ignores the data, so the constructor values stay fixed.
    /// </summary>
    public void Parse(AJSValue hash)
    {
    }
}
