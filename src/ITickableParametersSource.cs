/*
 * Exposes an enumerable of ITickable parameters; IPlayerModel inherits this contract.
 */
using System.Collections.Generic;

public interface ITickableParametersSource
{
    IEnumerable<ITickable> TickableParameters { get; }
}
