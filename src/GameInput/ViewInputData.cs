using System.Collections.Generic;

namespace GameInput
{
    /// <summary>
    /// An input event with the clickable views under it, nearest first.
    /// </summary>
    public class ViewInputData
    {
        public ViewInputData(InputEvent inputEvent, IEnumerable<Clickable> collisionObjects)
        {
            Event = inputEvent;
            CollisionObjects = collisionObjects;
        }

        public InputEvent Event { get; private set; }

        public IEnumerable<Clickable> CollisionObjects { get; private set; }
    }
}
