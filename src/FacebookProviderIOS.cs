/*
 * iOS social provider. Each operation calls one native function through P/Invoke, so the work and
 * its results stay on the native side. Login, friend lists, logout and session resume return at
 * once. Only the permission and authentication checks return values. With an empty friendId, an
 * invite opens a friend picker instead of sending to one friend.
 */
using System.Runtime.InteropServices;
using GarsaTia;

public class FacebookProviderIOS : FacebookProvider
{
    /// <summary>
    /// "__Internal" resolves the symbol in the app's own binary, which is how iOS links native
    /// plugin code that is built in statically.
    /// </summary>
    [DllImport("__Internal")]
    public static extern bool _authenticated();

    [DllImport("__Internal")]
    public static extern bool _isAllPermissionGranted();

    [DllImport("__Internal")]
    public static extern string _getUserName();

    [DllImport("__Internal")]
    public static extern string _getUserId();

    [DllImport("__Internal")]
    public static extern void _loginFacebook();

    [DllImport("__Internal")]
    public static extern void _tryResumeSessoin();

    [DllImport("__Internal")]
    public static extern void _logoutFacebook();

    [DllImport("__Internal")]
    public static extern void _getFacebookFriends();

    [DllImport("__Internal")]
    public static extern void _inviteFacebookFriend(string _friendId, string _message);

    [DllImport("__Internal")]
    public static extern void _selectFacebookFriendToInvite(string _message);

    protected override bool IsAllPermissionGrantedInternal()
    {
        return _isAllPermissionGranted();
    }

    protected override void AuthenticateInternal(System.Action<bool, bool> onAuthenticated)
    {
        _loginFacebook();
    }

    protected override void GetFriendsInternal()
    {
        _getFacebookFriends();
    }

    protected override void LogoutInternal()
    {
        _logoutFacebook();
    }

    /// <summary>
    /// A non-empty friendId invites that friend directly; otherwise the native picker opens. Both
    /// paths pass the letter built by MakeInvitationLetter.
    /// </summary>
    public override void InviteFriend(string friendId, string name)
    {
        if (!string.IsNullOrEmpty(friendId))
        {
            _inviteFacebookFriend(friendId, MakeInvitationLetter(name));
        }
        else
        {
            _selectFacebookFriendToInvite(MakeInvitationLetter(name));
        }
    }

    /// <summary>
    /// Queries native code on every read; nothing is cached in C#.
    /// </summary>
    public override bool Authenticated
    {
        get { return _authenticated(); }
    }

    public override ISocialReceiver SocialReceiver { get { return Use<IFacebookReceiver>(); } }
    /// <summary>
    /// Logs the attempt and then asks native code to resume the session.
    /// </summary>
    protected override void TryResumeSessionInternal(System.Action<bool, bool> onSessionResumeCallback)
    {
        DebugLogs.D.Log("Social", "provider resume sessiion");
        _tryResumeSessoin();
    }
}
