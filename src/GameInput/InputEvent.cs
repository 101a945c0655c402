using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// One pointer's input in one frame. CurrentEventId names the pointer: "-1", "-2", "-3" for the
    /// left, right and middle mouse buttons, "0", "1"... for touches. Position and Delta are in
    /// screen pixels; a Scroll event carries the wheel in Delta.y.
    /// </summary>
    public class InputEvent
    {
        public enum Type
        {
            Press,
            Drag,
            Release,
            Tap,
            DoubleTap,
            Scroll
        }

        public InputEvent(string eventId, Type type, Vector2 position, Vector2 delta, bool isStartEvent, bool isFinishEvent)
        {
            CurrentEventId = eventId;
            CurrentType = type;
            Position = position;
            Delta = delta;
            IsStartEvent = isStartEvent;
            IsFinishEvent = isFinishEvent;
        }

        public string CurrentEventId { get; private set; }

        public Type CurrentType { get; private set; }

        public Vector2 Position { get; private set; }

        public Vector2 Delta { get; private set; }

        /// <summary>
        /// The pointer went down in this event.
        /// </summary>
        public bool IsStartEvent { get; private set; }

        /// <summary>
        /// The pointer went up in this event (as a Tap, DoubleTap or Release).
        /// </summary>
        public bool IsFinishEvent { get; private set; }

        public bool IsMouse
        {
            get { return CurrentEventId != null && CurrentEventId.StartsWith("-"); }
        }

        public override string ToString()
        {
            return string.Format("{0} {1} at {2} delta {3}", CurrentEventId, CurrentType, Position, Delta);
        }
    }
}
