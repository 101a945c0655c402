/*
 * Reads three mouse buttons and the scroll wheel each frame into a batch of InputEvents, and
 * dispatches any batch, its own or one passed in from outside, through FireEvents. Per-button
 * Pointer objects, created on the first press, decide between drag, tap and double tap. FireEvents
 * keeps the ids opened by start events in a shared set. It offers the batch to listeners in
 * descending Priority until an enabled one returns true, and once finish events empty the set,
 * every listener is told OnInputFinished.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// Reads the mouse each frame into input events and hands every batch to the enabled
    /// listeners, highest priority first, until one consumes it. When the last pointer goes up all
    /// listeners hear OnInputFinished.
    /// </summary>
    [CreateMonoObject("InputManager")]
    public class InputManager : ServiceBaseMonoBehaviour, IInputManager
    {
        /// <summary>
        /// Screen pixels the pointer must move from its press point before movement counts as a
        /// drag; until then no Drag events are sent, and the release is reported as a tap.
        /// </summary>
        private const float DRAG_THRESHOLD = 8f;
        /// <summary>
        /// A tap is a double tap when it ends within 0.3 s of real time and 30 pixels of the
        /// previous tap on the same button.
        /// </summary>
        private const float DOUBLE_TAP_TIME = 0.3f;
        private const float DOUBLE_TAP_DISTANCE = 30f;
        private const int MOUSE_BUTTONS = 3;

        /// <summary>
        /// Per-button tracking. LastPosition is the base for each drag delta, and LastTapTime is -1
        /// while no tap is waiting for a partner.
        /// </summary>
        private class Pointer
        {
            public Vector2 StartPosition;
            public Vector2 LastPosition;
            public bool Dragging;
            public float LastTapTime = -1f;
            public Vector2 LastTapPosition;
        }

        private readonly List<IInputListener> _listeners = new List<IInputListener>();
        /// <summary>
        /// Ids opened by a start event and not yet closed by a finish event, shared by internal and
        /// external batches.
        /// </summary>
        private readonly HashSet<string> _activePointers = new HashSet<string>();
        /// <summary>
        /// Slots stay null until that button's first press, so holds or releases seen before any
        /// press are ignored.
        /// </summary>
        private readonly Pointer[] _mouse = new Pointer[MOUSE_BUTTONS];

        public void AddListener(IInputListener listener)
        {
            if (listener != null && !_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void FireEvents(LinkedList<InputEvent> input)
        {
            if (input == null || input.Count == 0)
            {
                return;
            }

            // Ids are opened before anything is closed, so a batch that both starts and finishes a
            // pointer still leaves the set without it.
            foreach (InputEvent e in input)
            {
                if (e.IsStartEvent)
                {
                    _activePointers.Add(e.CurrentEventId);
                }
            }

            // Listeners are sorted into a copy, so the loop survives a listener being added during
            // dispatch. OrderByDescending is stable, so equal priorities keep registration order.
            // A disabled listener is never called.
            foreach (IInputListener listener in _listeners.OrderByDescending(x => x.Priority).ToList())
            {
                if (listener.Enabled && listener.OnInputCatched(input))
                {
                    break;
                }
            }

            // A finish event for an id that was never opened removes nothing, so it cannot end
            // input.
            bool finished = false;
            foreach (InputEvent e in input)
            {
                if (e.IsFinishEvent && _activePointers.Remove(e.CurrentEventId))
                {
                    finished = true;
                }
            }
            // Disabled listeners are told too, after the batch itself has been dispatched.
            if (finished && _activePointers.Count == 0)
            {
                foreach (IInputListener listener in _listeners.ToList())
                {
                    listener.OnInputFinished();
                }
            }
        }

        /// <summary>
        /// Button events come first in the batch, in button order, followed by at most one scroll
        /// event.
        /// </summary>
        void Update()
        {
            LinkedList<InputEvent> events = new LinkedList<InputEvent>();
            Vector2 position = Input.mousePosition;

            for (int button = 0; button < MOUSE_BUTTONS; button++)
            {
                ReadButton(button, position, events);
            }

            float wheel = Input.GetAxis("Mouse ScrollWheel");
            if (wheel != 0f)
            {
                // Scroll always uses id "-1" and neither starts nor finishes a pointer.
                events.AddLast(new InputEvent("-1", InputEvent.Type.Scroll, position, new Vector2(0f, wheel), false, false));
            }

            if (events.Count > 0)
            {
                FireEvents(events);
            }
        }

        private void ReadButton(int button, Vector2 position, LinkedList<InputEvent> events)
        {
            // Button 0 gives "-1", button 1 gives "-2" and button 2 gives "-3".
            string id = (-(button + 1)).ToString();
            Pointer pointer = _mouse[button];

            // A press resets the drag state but keeps LastTapTime, so a double tap can span two
            // separate presses.
            if (Input.GetMouseButtonDown(button))
            {
                if (pointer == null)
                {
                    pointer = _mouse[button] = new Pointer();
                }
                pointer.StartPosition = position;
                pointer.LastPosition = position;
                pointer.Dragging = false;
                events.AddLast(new InputEvent(id, InputEvent.Type.Press, position, Vector2.zero, true, false));
                return;
            }
            if (pointer == null)
            {
                return;
            }

            // Example: press at (100,100) and move to (105,106), a distance of about 7.8 px, so no
            // drag yet. At (110,100) the distance is 10 > 8, so dragging starts, and the first
            // Drag delta is measured from LastPosition, still the press point, giving (10,0).
            if (Input.GetMouseButton(button))
            {
                if (!pointer.Dragging && (position - pointer.StartPosition).magnitude > DRAG_THRESHOLD)
                {
                    pointer.Dragging = true;
                }
                // A button held still sends nothing.
                if (pointer.Dragging && position != pointer.LastPosition)
                {
                    events.AddLast(new InputEvent(id, InputEvent.Type.Drag, position, position - pointer.LastPosition, false, false));
                    pointer.LastPosition = position;
                }
            }
            else if (Input.GetMouseButtonUp(button))
            {
                // A drag's release carries only the movement since the last Drag event, and it
                // neither counts as a tap nor touches the double-tap timing.
                if (pointer.Dragging)
                {
                    events.AddLast(new InputEvent(id, InputEvent.Type.Release, position, position - pointer.LastPosition, false, true));
                    pointer.Dragging = false;
                    return;
                }
                // Example: taps ending at t=1.00 and t=1.25 within 30 px give Tap then DoubleTap,
                // and a third tap at 1.40 is a plain Tap.
                bool isDouble = pointer.LastTapTime >= 0f
                                && Time.realtimeSinceStartup - pointer.LastTapTime <= DOUBLE_TAP_TIME
                                && (position - pointer.LastTapPosition).magnitude <= DOUBLE_TAP_DISTANCE;
                events.AddLast(new InputEvent(id, isDouble ? InputEvent.Type.DoubleTap : InputEvent.Type.Tap, position, Vector2.zero, false, true));
                // A double tap closes the pair, so a third tap starts a new one.
                pointer.LastTapTime = isDouble ? -1f : Time.realtimeSinceStartup;
                pointer.LastTapPosition = position;
            }
        }
    }
}
