using System.Collections.Generic;
using UnityEngine;

namespace GameInput
{
    /// <summary>
    /// Turns a frame's input events into one camera movement: a drag (in viewport units), zoom,
    /// rotation and tilt, and whether a tap or double tap happened. The mouse and touch variants
    /// each read their own pointers.
    /// </summary>
    public abstract class InputDetection : IInputDetection
    {
        /// <summary>
        /// A drag from Position by Delta, both in viewport units (0..1 across the screen).
        /// </summary>
        public struct Drag
        {
            public Vector2 Position;
            public Vector2 Delta;

            public Drag(Vector2 position, Vector2 delta)
            {
                Position = position;
                Delta = delta;
            }
        }

        public class Movement
        {
            public Drag DragValue;
            public float ZoomValue;
            public float RotateValue;
            public float TiltValue;
            public bool HasTap;
            public bool HasDoubleTap;

            /// <summary>
            /// Sums two detections of the same frame; the drag keeps the first one's position
            /// unless it had no drag.
            /// </summary>
            public static Movement operator +(Movement a, Movement b)
            {
                Movement result = new Movement();
                result.DragValue = new Drag(a.DragValue.Delta != Vector2.zero ? a.DragValue.Position : b.DragValue.Position,
                                            a.DragValue.Delta + b.DragValue.Delta);
                result.ZoomValue = a.ZoomValue + b.ZoomValue;
                result.RotateValue = a.RotateValue + b.RotateValue;
                result.TiltValue = a.TiltValue + b.TiltValue;
                result.HasTap = a.HasTap || b.HasTap;
                result.HasDoubleTap = a.HasDoubleTap || b.HasDoubleTap;
                return result;
            }
        }

        public abstract void Reset();

        public abstract Movement Detect(IEnumerable<InputEvent> input);

        protected static Vector2 ToViewport(Vector2 screenPoint)
        {
            return new Vector2(screenPoint.x / Screen.width, screenPoint.y / Screen.height);
        }

        #region IServiceBase

        public IServiceContainer Container { get; private set; }

        public void SetContainer(IServiceContainer container)
        {
            Container = container;
            OnContainerSet();
        }

        public virtual void OnContainerSet()
        {
        }

        public bool IsDisposed { get; private set; }

        #endregion
    }
}
