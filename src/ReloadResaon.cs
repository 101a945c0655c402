/// <summary>
/// Reasons for reloading the game, each carrying a Message attribute with its human-readable text.
/// They cover server orders and errors, missing session info, a pause time limit, language and
/// locale changes, outdated or updated client versions, content load failure, and account changes
/// for GC, Facebook, Amazon and GPG sign-ins. AmazonLogOut and LogoutFromAmazon carry the same
/// message text, so the message alone does not tell them apart; the enum value does.
/// </summary>
public enum ReloadResaon
{
    [Message("reload by server message")]
    ByServer,
    [Message("Session receiver")]
    BySessionReceiver,
    [Message("OnApplicationPause (by time)")]
    PauseTimeLimit,
    [Message("Pressed OK in error dialog")]
    NativeDialogErrorAccepted,
    [Message("Session info is null try receive it again")]
    NoSessionInfo,
    [Message("1005 Error")]
    Error1005,
    [Message("Connected from achievements")]
    ConnectedFromAchievements,
    [Message("Language changed")]
    LanguageChanged,
    [Message("GC connected from \"no friends\" widget")]
    GCNoFriends,
    [Message("Logged out from amazon")]
    AmazonLogOut,
    [Message("Facebook connected")]
    FacebookConnected,
    [Message("Facebook new permission")]
    FacebookNewPermission,
    [Message("Facebook Connected from friends GUI")]
    FacebookConnectedFromFriendsGUI,
    [Message("Facebook logout")]
    FacebookLogout,
    [Message("Connected from friends GUI")]
    GCConnectedFromFriendsGUI,
    [Message("Logged out from amazon")]
    LogoutFromAmazon,
    [Message("GC Connected from achievements")]
    GCConnectedFromAchievements,
    [Message("Reload cause bad korean locale")]
    BadKoreanLocale,
    [Message("Deprecated client version")]
    DepricatedClientVersion,
    [Message("Update version accepted")]
    UpdateVersionAccepted,
    [Message("Server is dead")]
    ServerIsDead,
    [Message("Content loading error")]
    ContentLoadError,
    [Message("GPG Signout")]
    GPGSignOut,
    [Message("On GPG new user authentication ")]
    GPGAuth,
    [Message("Changed GC account")]
    GcAccountChanged
}
