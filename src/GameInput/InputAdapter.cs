/*
 * Feeds input that arrives from outside the manager's own mouse reading into IInputManager as
 * single-event batches. Each Generate method picks an event type and start and finish flags. Fire
 * then wraps one InputEvent at the current mouse position under pointer id "-1" and passes it to
 * FireEvents. A press must be marked start and its release marked finish, so that the manager's
 * set of active pointers empties and listeners hear OnInputFinished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// Feeds input made elsewhere (a GUI area over the scene) into the input manager as left-mouse
    /// events at the pointer's position.
    /// </summary>
    public class InputAdapter : ServiceBase, IInputAdapter
    {
        /// <summary>
        /// InputManager also gives the left mouse button this id, as -(0+1), so adapter events and
        /// real left clicks share one entry in its active-pointer set.
        /// </summary>
        private const string POINTER_ID = "-1";

        public void GenerateClickEvent()
        {
            // A tap is marked finish but not start, so it ends input only if a press has already
            // opened pointer "-1".
            Fire(InputEvent.Type.Tap, Vector2.zero, false, true);
        }

        public void GenerateDragEvent(Vector2 delta)
        {
            Fire(InputEvent.Type.Drag, delta, false, false);
        }

        public void GenerateScrollEvent(float delta)
        {
            Fire(InputEvent.Type.Scroll, new Vector2(0f, delta), false, false);
        }

        public void GenerateDoubleClickEvent()
        {
            Fire(InputEvent.Type.DoubleTap, Vector2.zero, false, true);
        }

        public void GeneratePressEvent(bool isDown)
        {
            if (isDown)
            {
                Fire(InputEvent.Type.Press, Vector2.zero, true, false);
            }
            else
            {
                Fire(InputEvent.Type.Release, Vector2.zero, false, true);
            }
        }

        private void Fire(InputEvent.Type type, Vector2 delta, bool isStart, bool isFinish)
        {
            IInputManager manager = Use<IInputManager>();
            // If no input manager is registered, the event is dropped without error.
            if (manager == null)
            {
                return;
            }
            LinkedList<InputEvent> events = new LinkedList<InputEvent>();
            events.AddLast(new InputEvent(POINTER_ID, type, Input.mousePosition, delta, isStart, isFinish));
            manager.FireEvents(events);
        }
    }
}
