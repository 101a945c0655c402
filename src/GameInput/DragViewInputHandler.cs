/*
 * Passes presses and releases to every object under the pointer. Drag events are claimed only
 * while a view has been set through SetDraggingView. Reset releases that view without an input
 * event.
 */
using System;
using UnityEngine;

namespace GameInput
{
    public class DragViewInputHandler : ViewInputHandler
    {
        public const string TYPE = "drag";

        /// <summary>
        /// Set from outside and never cleared in this class; only its presence decides whether drag
        /// events are claimed.
        /// </summary>
        Clickable _draggingView;

        public override string Type { get { return TYPE; } }


        public void SetDraggingView(Clickable clicable)
        {
            _draggingView = clicable;
        }

        internal override bool Handle(ViewInputData data)
        {
            var noCollision = data.CollisionObjects.CountIs(0);

            if (data.Event.CurrentType == InputEvent.Type.Scroll) return false;

            // Unlike the tap handler, start and finish go to all hit objects, not just the first.
            if (!noCollision && data.Event.IsStartEvent) {
                foreach (var clickable in data.CollisionObjects) {
                    clickable.Click(data.Event);
                }
            }
            else if (!noCollision && data.Event.IsFinishEvent) {
                foreach (var clickable in data.CollisionObjects) {
                    clickable.Release(data.Event);
                }
            }
            else if (data.Event.CurrentType == InputEvent.Type.Drag && _draggingView != null) {
            }
            else {
                // Scroll, start or finish with no hits, and drag with no dragging view are all
                // reported as not handled.
                return false;
            }

            return true;
        }


        internal override void Reset()
        {
            ReleaseDraggingView();
        }

        void ReleaseDraggingView()
        {
            if (_draggingView == null) return;
            // Released with null because a reset has no event; the reference is kept, so each
            // later reset releases it again.
            _draggingView.Release(null);
        }
    }
}
