/// <summary>
/// File: LoggingTags.cs
///
/// Description: list of Tags for this application.
/// </summary>

namespace DebugLogs
{
    /// <summary>
    /// Holds the application's tag strings; being const, each value is copied into the referencing
    /// code at compile time, so changing one takes effect only after that code is rebuilt.
    /// </summary>
    public class LoggingTags
    {
        /// <summary>
        /// Unlike the other tags, this value contains a space, so any text matching against it must
        /// include the space.
        /// </summary>
        public const string TodoWin10 = "Todo Win10";
        public const string Facebook = "Facebook";
        public const string View = "View";
        public const string Resources = "Resources";
        public const string Loading = "Loading";
        public const string Editor = "Loading";
        public const string Configuration = "Configuration";
        public const string Services = "Services";
        public const string Sessions = "Sessions";
        public const string SharedLogic = "SharedLogic";
        public const string Vertica = "Vertica";
        public const string Social = "Social";
        public const string Request = "Request";
        public const string Plugins = "Plugins";
        public const string AlarmNotifications = "AlarmNotifications";
        public const string Scripts = "Scripts";
        public const string AdReward = "AdReward";
        public const string Common = "Common";
        public const string Preferences = "Preferences";
        public const string Events = "Events";
        public const string InApp = "InApp";
        /// <summary>
        /// PlugIn and Plugins hold different text, so they are two distinct tags rather than
        /// aliases of one another.
        /// </summary>
        public const string PlugIn = "PlugIn";
        public const string Tutorial = "Tutorial";
        public const string Push = "Push";
        public const string Binding = "Binding";
        public const string UnityAds = "UnityAds";
        public const string Chat = "Chat";
        public const string Models = "Models";
        public const string Purchase = "Purchase";
    }
}
