/*
 * Turns a tap on something under the pointer into a click followed at once by a release on the
 * first hit object. InputMissed is raised whenever input hits nothing or ends as something other
 * than a tap.
 */
using System;
using UnityEngine;

namespace GameInput
{
    public class ClickViewInputHandler : ViewInputHandler
    {
        public const string TYPE = "tap";

        public event Action InputMissed;

        public override string Type { get { return TYPE; } }

        internal override bool Handle(ViewInputData data)
        {
            if (data.Event.CurrentType == InputEvent.Type.Scroll) return false;

            if (data.CollisionObjects.CountIs(0)) {
                FireInputMissed();
                return false;
            }

            // A start event that hits something is claimed, but nothing fires yet; the click waits
            // for the gesture to finish as a tap.
            if (data.Event.IsStartEvent) return true;

            if (data.Event.CurrentType != InputEvent.Type.Tap) {
                FireInputMissed();
                return false;
            }

            // Safe to call First here because the empty case returned above.
            var clieckable = data.CollisionObjects.First();
            if (clieckable) {
                clieckable.Click(data.Event);
                clieckable.Release(data.Event);
            }
            return true;
        }

        internal override void Reset()
        {
            // Reset counts as a miss, so listeners hear about input that was abandoned.
            FireInputMissed();
        }

        void FireInputMissed()
        {
            if (InputMissed != null) InputMissed();
        }
    }
}
