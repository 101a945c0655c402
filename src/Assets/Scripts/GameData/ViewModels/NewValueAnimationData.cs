/*
 * Holds an old and a new integer value and whether the change animation should start.
 */
namespace Assets.Scripts.GameData.ViewModels
{
    public enum AnimationState
    {
        Non,
        StartAnimation
    }

    public struct NewValueAnimationData
    {
        public int OldValue;
        public int NewValue;
        public AnimationState State;
    }
}
