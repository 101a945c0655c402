/*
 * Clicks the first hit object on a start event and releases it on finish. Once a draggable view is
 * set, finish events release that view instead, but only when the gesture ended as a tap or double
 * tap. Each Handle call records in _isActive whether it claimed the event. HandleInputFinished
 * then releases the draggable view if the last event went unclaimed.
 */
using System;
using UnityEngine;

namespace GameInput
{
    public class ExceptDragViewInputHandler : ViewInputHandler
    {
        public const string TYPE = "except_drag";

        Clickable _draggableView;

        bool _isActive;

        public override string Type { get { return TYPE; } }


        public void SetDraggingView(Clickable clicabel)
        {
            _draggableView = clicabel;
        }

        internal override bool Handle(ViewInputData data)
        {
            // Scroll is claimed with no action, so it still leaves _isActive true.
            if (data.Event.CurrentType == InputEvent.Type.Scroll) {
                // do nothing
            }
            else if (data.Event.IsStartEvent) {
                var clickable = data.CollisionObjects.First();
                // The assignment doubles as the return value: no hit marks the handler inactive
                // and declines the event.
                if (clickable == null) return _isActive = false;
                clickable.Click(data.Event);
            }
            else if (data.Event.IsFinishEvent && _draggableView == null) {
                var clickable = data.CollisionObjects.First();
                if (clickable == null) return _isActive = false;
                clickable.Release(data.Event);
            }
            else if (data.Event.IsFinishEvent && _draggableView != null) {
                // Other finish types are still claimed, so the view stays held.
                if (data.Event.CurrentType == InputEvent.Type.Tap || data.Event.CurrentType == InputEvent.Type.DoubleTap) {
                    _draggableView.Release(data.Event);
                }
            }
            else {
                return _isActive = false;
            }

            return _isActive = true;
        }

        internal override void HandleInputFinished()
        {
            // force releasing draggable view if not active
            if (!_isActive && _draggableView != null) {
                _draggableView.Release(null);
            }
        }

        internal override void Reset()
        {
            // After a reset, HandleInputFinished releases any set draggable view.
            _isActive = false;
        }        
    }
}
