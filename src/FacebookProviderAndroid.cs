/*
 * Android social provider that forwards each operation to a Java bridge object by method name.
 * Login, friend lists, logout and session resume only start work on the Java side; nothing comes
 * back through these calls. Only the permission and authentication checks return values from Java.
 */
using System;
using GarsaTia;

public class FacebookProviderAndroid : FacebookProvider
{
    private readonly AndroidJavaObjectWrapper _bridge;

    public FacebookProviderAndroid()
    {
        // One bridge object is made per provider and used by every call below.
        _bridge = new AndroidJavaObjectWrapper("com.dorralin.fb.bridge.FacebookBridge");
    }

    /// <summary>
    /// The Java side is shut down before the base class shuts down.
    /// </summary>
    public override void UnInit()
    {
        _bridge.Call("Uninit");
        base.UnInit();
    }

    protected override bool IsAllPermissionGrantedInternal()
    {
        return _bridge.Call<bool>("IsAllPermissionGranted");
    }

    public override IFacebookReceiver SocialReceiver { get { return Use<IFacebookReceiver>(); } }

    protected override void AuthenticateInternal(Action<bool, bool> onAuthenticated)
    {
        _bridge.Call("LoginFacebook");
    }

    protected override void GetFriendsInternal()
    {
        _bridge.Call("GetFacebookFriends");
    }

    protected override void GetInvitableFriends()
    {
        _bridge.Call("GetInvitableFacebookFriends");
    }

    protected override void LogoutInternal()
    {
        _bridge.Call("LogoutFacebook");
    }

    /// <summary>
    /// A non-empty friendId sends an invite straight to that friend; otherwise a friend picker
    /// opens. Both use the letter from MakeInvitationLetter.
    /// </summary>
    public override void InviteFriend(string friendId, string name, Action onClose)
    {
        if (!string.IsNullOrEmpty(friendId))
        {
            _bridge.Call("InviteFacebookFriend", friendId, MakeInvitationLetter(name));
        }
        else
        {
            _bridge.Call("SelectFacebookFriendToInvite", MakeInvitationLetter(name));
        }
    }

    /// <summary>
    /// Asks Java on every read, so the value is never cached here.
    /// </summary>
    public override bool Authenticated
    {
        get { return _bridge.Call<bool>("IsAuthenticated"); }
    }

    public override void DismissInviteDialog()
    {
        _bridge.Call("DismissInviteDialog");
    }

    protected override void TryResumeSessionInternal(Action<bool, bool> onSessionResumeCallback)
    {
        _bridge.Call("TryResumeSession");
    }
}
