/*
 * Gives one way to read and subscribe to the tickable kinds the game uses, by type-testing an
 * ITickable against IObjectModel, DLFEnergyModel and DLFTournament in that order and using the
 * first match. Any other implementation of ITickable makes these methods throw, so a new tickable
 * kind must be added to each of them. The state-started pair is narrower: it ignores anything that
 * is not an ITickableParameter and supports only DLFEnergyModel and DLFTournament.
 */
using System;
using System.Collections.Generic;


public static class TickableHelper
{
    /// <summary>
    /// Method Unions Events for GameModels
    /// </summary>
    /// <param name="_tickable"></param>
    /// <param name="_timeChanged"></param>
    public static void SubscribeOnTimeChanged(ITickable _tickable, Action<ITickable> _timeChanged)
    {
        // An object that is both an IObjectModel and one of the other two kinds is always handled
        // as an IObjectModel, here and in every method below.
        if (_tickable is IObjectModel)
        {
            (_tickable as IObjectModel).OnTimeChanged += _timeChanged;
        }
        else if (_tickable is DLFEnergyModel)
        {
            (_tickable as DLFEnergyModel).OnTimeChanged += _timeChanged;
        }
        else if (_tickable is DLFTournament)
        {
            (_tickable as DLFTournament).OnTimeChanged += _timeChanged;
        }
        else
        {
            // Throwing here stops AddTasks before it makes any subscription for the tickable.
            throw new Exception("Cant cast ITickable on SubscribeOnTimeChanged");
        }
    }

    /// <summary>
    /// Method Unions Events for GameModels
    /// </summary>
    /// <param name="_tickable"></param>
    /// <param name="_timeChanged"></param>
    public static void UnsubscribeOnTimeChanged(ITickable _tickable, Action<ITickable> _timeChanged)
    {
        if (_tickable is IObjectModel)
        {
            (_tickable as IObjectModel).OnTimeChanged -= _timeChanged;
        }
        else if (_tickable is DLFEnergyModel)
        {
            (_tickable as DLFEnergyModel).OnTimeChanged -= _timeChanged;
        }
        else if (_tickable is DLFTournament)
        {
            (_tickable as DLFTournament).OnTimeChanged -= _timeChanged;
        }
        else
        {
            // RemoveTasks calls this first, so an unsupported tickable throws before any
            // dispatcher cancel.
            throw new Exception("Cant cast ITickable on UnsubscribeOnTimeChanged");
        }
    }

    /// <summary>
    /// Method Unions Events for GameModels
    /// </summary>
    /// <param name="_tickable"></param>
    /// <param name="_stateStarted"></param>
    public static void SubscribeOnStateStarted(ITickable _tickable, Action<ITickable> _stateStarted)
    {
        // Tickables that are not ITickableParameter are skipped without error.
        if (!(_tickable is ITickableParameter))
            return;

        if (_tickable is DLFEnergyModel)
        {
            (_tickable as DLFEnergyModel).OnTickableStateStarted += _stateStarted;
        }
        else if (_tickable is DLFTournament)
        {
            (_tickable as DLFTournament).OnTickableStateStarted += _stateStarted;
        }
        else
        {
            // An ITickableParameter that is neither DLFEnergyModel nor DLFTournament, such as one
            // that is only an IObjectModel, throws.
            throw new Exception("Cant cast ITickableParameter on SubscribeOnStateStarted");
        }
    }

    /// <summary>
    /// Method Unions Events for GameModels
    /// </summary>
    /// <param name="_tickable"></param>
    /// <param name="_stateStarted"></param>
    public static void UnsubscribeOnStateStarted(ITickable _tickable, Action<ITickable> _stateStarted)
    {
        // Mirrors SubscribeOnStateStarted, so the same types pass, return early or throw.
        if (!(_tickable is ITickableParameter))
            return;

        if (_tickable is DLFEnergyModel)
        {
            (_tickable as DLFEnergyModel).OnTickableStateStarted -= _stateStarted;
        }
        else if (_tickable is DLFTournament)
        {
            (_tickable as DLFTournament).OnTickableStateStarted -= _stateStarted;
        }
        else
        {
            throw new Exception("Cant cast ITickableParameter on UnsubscribeOnStateStarted");
        }
    }

    /// <summary>
    /// Return extimate time for tickable
    /// </summary>
    /// <param name="_tickable"></param>
    public static long GetExpiresDate(ITickable _tickable)
    {
        // The dispatchers widen this long date to a double and pass it to the scheduler as the due
        // time.
        if (_tickable is IObjectModel)
        {
            return (_tickable as IObjectModel).ExpiresDate;
        }
        if (_tickable is DLFEnergyModel)
        {
            return (_tickable as DLFEnergyModel).ExpiresDate;
        }
        if (_tickable is DLFTournament)
        {
            return (_tickable as DLFTournament).ExpiresDate;
        }

        throw new Exception("Can't cast ITickable in GetExpiresDate");
    }

    /// <summary>
    /// Return CommandName
    /// </summary>
    /// <param name="_tickable"></param>
    public static string GetCommandName(ITickable _tickable)
    {
        // The command name and parameters below are what TickableDispatcher sends to the shared
        // controller when the tick fires.
        if (_tickable is IObjectModel)
        {
            return (_tickable as IObjectModel).CommandName;
        }
        if (_tickable is DLFEnergyModel)
        {
            return (_tickable as DLFEnergyModel).CommandName;
        }
        if (_tickable is DLFTournament)
        {
            return (_tickable as DLFTournament).CommandName;
        }

        throw new Exception("Can't cast ITickable in GetCommandName");
    }

    /// <summary>
    /// Return CommandParams
    /// </summary>
    /// <param name="_tickable"></param>
    public static Dictionary<string, object> GetCommandParams(ITickable _tickable)
    {
        // The dictionary is returned as the model holds it, without a copy being made here.
        if (_tickable is IObjectModel)
        {
            return (_tickable as IObjectModel).CommandParams;
        }
        if (_tickable is DLFEnergyModel)
        {
            return (_tickable as DLFEnergyModel).CommandParams;
        }
        if (_tickable is DLFTournament)
        {
            return (_tickable as DLFTournament).CommandParams;
        }

        throw new Exception("Can't cast ITickable in GetCommandParams");
    }

    /// <summary>
    /// return is ticking or not
    /// </summary>
    /// <param name="_tickable"></param>
    public static bool GetIsTicking(ITickable _tickable)
    {
        // TickController schedules command and view-state ticks only when this is true, and
        // ViewStateTickDispatcher skips its view change once it has become false.
        if (_tickable is IObjectModel)
        {
            return (_tickable as IObjectModel).IsTicking;
        }
        if (_tickable is DLFEnergyModel)
        {
            return (_tickable as DLFEnergyModel).IsTicking;
        }
        if (_tickable is DLFTournament)
        {
            return (_tickable as DLFTournament).IsTicking;
        }

        throw new Exception("Can't cast ITickable in GetIsTicking");
    }
}
