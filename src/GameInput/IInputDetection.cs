/*
 * A service that turns a sequence of input events into a detected movement, with a Reset call.
 */
using System.Collections.Generic;

namespace GameInput
{
public interface IInputDetection : IServiceBase
{
    void Reset();

    InputDetection.Movement Detect(IEnumerable<InputEvent> input);
}
}
