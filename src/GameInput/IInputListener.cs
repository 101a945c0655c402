/*
 * An input receiver with a priority, an enabled flag, batch and finish callbacks, and a reset.
 */
using System.Collections.Generic;

namespace GameInput
{
public interface IInputListener
{
    int Priority { get; }

    bool Enabled { get; set; }

    bool OnInputCatched(IEnumerable<InputEvent> input);

    void OnInputFinished();

    void Reset();
}
}
