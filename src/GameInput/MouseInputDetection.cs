/*
 * Turns one batch of mouse events into a single Movement. Drag, rotate, tilt and zoom values and
 * the tap flags are summed over all the batch's events, with drag and rotate deltas converted by
 * ToViewport. Touch events are skipped by IsMouse. No state is kept between calls, so Reset has
 * nothing to clear.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// Mouse pointers ("-1" left, "-2" right, "-3" middle): a left drag moves, a right drag rotates
    /// (x) and tilts (y), the wheel zooms.
    /// </summary>
    public class MouseInputDetection : InputDetection
    {
        private const string LEFT = "-1";
        private const string RIGHT = "-2";
        /// <summary>
        /// The wheel delta passes into zoom unscaled.
        /// </summary>
        private const float SCROLL_ZOOM_FACTOR = 1f;

        public override void Reset()
        {
        }

        public override Movement Detect(IEnumerable<InputEvent> input)
        {
            Movement movement = new Movement();
            foreach (InputEvent e in input)
            {
                if (!e.IsMouse)
                {
                    continue;
                }
                // Press and Release are not handled, so the movement carried by a drag's Release
                // event is dropped.
                switch (e.CurrentType)
                {
                    case InputEvent.Type.Drag:
                        if (e.CurrentEventId == LEFT)
                        {
                            // Several left drags in one batch add their viewport deltas, while the
                            // start point is always taken from the latest event, as its position
                            // minus its delta.
                            movement.DragValue = new Drag(ToViewport(e.Position - e.Delta), movement.DragValue.Delta + ToViewport(e.Delta));
                        }
                        else if (e.CurrentEventId == RIGHT)
                        {
                            Vector2 delta = ToViewport(e.Delta);
                            movement.RotateValue += delta.x;
                            movement.TiltValue += delta.y;
                        }
                        break;
                    case InputEvent.Type.Scroll:
                        // Scroll counts whatever pointer id carries it.
                        movement.ZoomValue += e.Delta.y * SCROLL_ZOOM_FACTOR;
                        break;
                    case InputEvent.Type.Tap:
                        movement.HasTap = true;
                        break;
                    case InputEvent.Type.DoubleTap:
                        movement.HasDoubleTap = true;
                        break;
                }
            }
            return movement;
        }
    }
}
