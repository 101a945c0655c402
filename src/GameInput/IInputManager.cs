/*
 * A view service that registers input listeners and fires batches of input events held in a linked
 * list.
 */
using System.Collections.Generic;

namespace GameInput
{
public interface IInputManager : IViewService, IServiceBase
{
    void FireEvents(LinkedList<InputEvent> input);

    void AddListener(IInputListener listener);
}
}
