namespace GuildChat.uGUI.Notifications
{
    /// <summary>
    /// A chat card that animates when it appears and when it is removed.
    /// </summary>
    public interface IAnimatedMessage
    {
        void ResetAnimation();

        void StartShowAnimation();

        void StartHideAnimation();
    }
}
