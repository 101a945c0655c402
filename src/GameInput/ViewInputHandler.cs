namespace GameInput
{
    /// <summary>
    /// Decides what one input event does to the map views it hit; Handle reports whether the event
    /// was claimed.
    /// </summary>
    public abstract class ViewInputHandler
    {
        public abstract string Type { get; }

        internal abstract bool Handle(ViewInputData data);

        /// <summary>
        /// Called once all pointers are up.
        /// </summary>
        internal virtual void HandleInputFinished()
        {
        }

        internal abstract void Reset();
    }
}
