/*
 * Routes camera input to one active camera mover, chosen by a type string. The candidates are the
 * plane and sphere movers from the service container, in that order, skipping any not registered.
 * SwitchMover disables every other enabled mover and records the match as CurrentMover. Input,
 * Reset and disabling act on that mover alone.
 */
using System.Collections.Generic;

namespace GameInput
{
    /// <summary>
    /// Passes input to the current camera mover; the plane and sphere movers are chosen by their
    /// Type. Switching turns the previous mover off.
    /// </summary>
    public class CameraInputManager : ServiceBase, ICameraInputManager
    {
        private bool _enabled = true;

        public ICameraMover CurrentMover { get; private set; }

        public int Priority
        {
            get { return 0; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                // Turning input off resets the current mover.
                if (!value && CurrentMover != null)
                {
                    CurrentMover.Reset();
                }
            }
        }

        public void SwitchMover(string type)
        {
            ICameraMover next = null;
            foreach (ICameraMover mover in Movers())
            {
                // There is no break, so if both movers share a type, the last one listed (the
                // sphere mover) is chosen.
                if (mover.Type == type)
                {
                    next = mover;
                }
            }
            if (next == null)
            {
                // An unknown type leaves CurrentMover and every mover's state unchanged.
                DebugLogs.D.LogWarning("Camera", "No camera mover of type " + type);
                return;
            }
            foreach (ICameraMover mover in Movers())
            {
                if (mover != next && mover.Enable)
                {
                    mover.Enable = false;
                }
            }
            CurrentMover = next;
        }

        public bool OnInputCatched(IEnumerable<InputEvent> input)
        {
            // Returns false when no mover has been chosen.
            return CurrentMover != null && CurrentMover.OnGetInput(input);
        }

        public void OnInputFinished()
        {
        }

        public void Reset()
        {
            if (CurrentMover != null)
            {
                CurrentMover.Reset();
            }
        }

        private IEnumerable<ICameraMover> Movers()
        {
            ICameraMover plane = Use<ICameraPlaneMover>();
            if (plane != null)
            {
                yield return plane;
            }
            ICameraMover sphere = Use<ICameraSphereMover>();
            if (sphere != null)
            {
                yield return sphere;
            }
        }
    }
}
