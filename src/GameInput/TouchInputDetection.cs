/*
 * Keeps the last known screen position of each touch finger across calls and derives a Movement
 * from how the fingers change within one batch. Detect snapshots the positions, applies every
 * non-mouse event (removing a finger on its finish event), then compares the snapshot with the new
 * set. One finger that stayed and dragged gives a drag. Two fingers that both stayed give pinch
 * zoom, twist rotation and tilt when they move together vertically.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// Touch pointers ("0", "1"...): one finger drags; two fingers zoom by pinching, rotate by
    /// twisting and tilt by moving up or down together. Finger positions are kept between frames
    /// until Reset.
    /// </summary>
    public class TouchInputDetection : InputDetection
    {
        /// <summary>
        /// Finger id to screen position. Entries stay until their finish event or Reset, and stale
        /// ones still count in the checks below.
        /// </summary>
        private readonly Dictionary<string, Vector2> _fingers = new Dictionary<string, Vector2>();

        public override void Reset()
        {
            _fingers.Clear();
        }

        public override Movement Detect(IEnumerable<InputEvent> input)
        {
            Movement movement = new Movement();
            // The copy is taken before any event is applied, so previous and _fingers hold the
            // start and end of this batch.
            Dictionary<string, Vector2> previous = new Dictionary<string, Vector2>(_fingers);
            List<InputEvent> drags = new List<InputEvent>();

            foreach (InputEvent e in input)
            {
                // Events with no id are skipped entirely.
                if (e.IsMouse || e.CurrentEventId == null)
                {
                    continue;
                }
                // A lifted finger is removed at once, so a batch in which a finger lifts or lands
                // fails the count checks below and gives no drag, zoom, rotate or tilt.
                if (e.IsFinishEvent)
                {
                    _fingers.Remove(e.CurrentEventId);
                }
                else
                {
                    _fingers[e.CurrentEventId] = e.Position;
                }
                switch (e.CurrentType)
                {
                    case InputEvent.Type.Drag:
                        drags.Add(e);
                        break;
                    case InputEvent.Type.Tap:
                        movement.HasTap = true;
                        break;
                    case InputEvent.Type.DoubleTap:
                        movement.HasDoubleTap = true;
                        break;
                    case InputEvent.Type.Scroll:
                        movement.ZoomValue += e.Delta.y;
                        break;
                }
            }

            // Exactly one drag event is needed. The drag is that event's own delta in viewport
            // units, starting at its position minus that delta.
            if (previous.Count == 1 && _fingers.Count == 1 && drags.Count == 1)
            {
                InputEvent drag = drags[0];
                movement.DragValue = new Drag(ToViewport(drag.Position - drag.Delta), ToViewport(drag.Delta));
            }
            else if (previous.Count == 2 && _fingers.Count == 2 && drags.Count > 0)
            {
                // Keys and Values of the same dictionary enumerate in matching order, so before[i]
                // and now[i] belong to the same finger. A finger missing from the current set
                // keeps its old position.
                List<Vector2> before = new List<Vector2>(previous.Values);
                List<Vector2> now = new List<Vector2>();
                foreach (string id in previous.Keys)
                {
                    Vector2 position;
                    now.Add(_fingers.TryGetValue(id, out position) ? position : previous[id]);
                }
                if (now.Count == 2)
                {
                    // Example: fingers 300 px apart moving to 400 px on a 1920x1080 screen, with a
                    // diagonal of about 2203, give zoom ≈ +0.045.
                    float diagonal = new Vector2(Screen.width, Screen.height).magnitude;
                    // Fingers moving apart zoom in (positive), as the wheel does.
                    movement.ZoomValue += ((now[1] - now[0]).magnitude - (before[1] - before[0]).magnitude) / diagonal;
                    // The twist of the line between the fingers, half a turn being 1.
                    Vector2 a = before[1] - before[0];
                    Vector2 b = now[1] - now[0];
                    // Atan2 of the cross and dot products is the signed angle from the old finger
                    // line to the new one, in -π..π. Dividing by π maps it to -1..1, so a quarter
                    // turn gives ±0.5.
                    movement.RotateValue += (float)(System.Math.Atan2(a.x * b.y - a.y * b.x, a.x * b.x + a.y * b.y) / System.Math.PI);
                    Vector2 move0 = now[0] - before[0];
                    Vector2 move1 = now[1] - before[1];
                    // Tilt is the average vertical move as a fraction of screen height: both
                    // fingers moving 54 px up on a 1080 px screen give 0.05. Mathf.Sign returns 1
                    // for 0, so a finger with no vertical move counts as moving up.
                    if (Mathf.Sign(move0.y) == Mathf.Sign(move1.y))
                    {
                        movement.TiltValue += (move0.y + move1.y) * 0.5f / Screen.height;
                    }
                }
            }
            return movement;
        }
    }
}
