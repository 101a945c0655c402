using System;
using System.Collections.Generic;

/// <summary>
/// Timed item with a command name and parameters. ExpiresDate is a long.
/// </summary>
public interface ITickable
{
    event Action<ITickable> OnTimeChanged;

    string CommandName { get; }
    Dictionary<string, object> CommandParams { get; }
    long ExpiresDate { get; }
    bool IsTicking { get; }
    /// <summary>
    /// Tells whether a tick needs a batch.
    /// </summary>
    bool IsBatchRequiredOnTick { get; }
}

public interface ITickableParameter : ITickable
{
    /// <summary>
    /// Выполняется, когда начиается состояние и у состояния есть выполняемись команда (TickController)
    /// </summary>
    event Action<ITickable> OnTickableStateStarted;
}
