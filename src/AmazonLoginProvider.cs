/*
 * Wraps an Amazon sign-in backend behind a small facade that keeps the signed-in user's id, name
 * and access token. The constructor picks the backend through a factory. SetAuthCallback must run
 * before a login so that the receiver holds both the caller's completion callback and the facade's
 * own data handler, which fills the three properties. The Android backend forwards each request to
 * a static Java class, and its results arrive later through the shared receiver. The in-process
 * backend answers at once with fixed data.
 */
using System;

using UnityEngine;

public class AmazonLoginProvider
{
    public string UserName
    {
        get;
        private set;
    }

    public string UserId
    {
        get;
        private set;
    }

    public string AccessToken
    {
        get;
        private set;
    }

    /// <summary>
    /// Backend chosen once in the constructor; every public call forwards to it.
    /// </summary>
    private readonly AAmazonLoginImpl mImpl;

    public AmazonLoginProvider(ISocialReceiver _recv)
    {
        mImpl = AAmazonLoginImpl.Create(_recv);
    }

    /// <summary>
    /// Call this before Login or TokenLogin: the in-process backend invokes the login-data delegate
    /// without checking it for null.
    /// </summary>
    public void SetAuthCallback(Action<bool, bool> _authenticateComplete)
    {
        mImpl.SetAuthCallback(_authenticateComplete);
        mImpl.SetLoginDataCallback(LoginDataReceived);
    }

    /// <summary>
    /// Receives login data from the receiver and overwrites all three properties; nothing here
    /// clears them on logout.
    /// </summary>
    private void LoginDataReceived(LoginData data)
    {
        UserId = data.UserID;
        UserName = data.UserName;
        AccessToken = data.AccessToken;
    }

    public void Login()
    {
        mImpl.Login();
    }

    public void TokenLogin()
    {
        mImpl.TokenLogin();
    }

    public void Logout(Action<bool> _logoutComplete)
    {
        mImpl.Logout(_logoutComplete);
    }

    public bool IsAuthenticated()
    {
        return mImpl.IsAuthenticated();
    }

    /// <summary>
    /// The Android backend stores the callback on the receiver and it is invoked later; the
    /// in-process backend invokes it at once with its local flag.
    /// </summary>
    public void CheckAuthorized(Action<bool> _authStateChecked)
    {
        mImpl.CheckAuthState(_authStateChecked);
    }

    /// <summary>
    /// Base class for the backends. It holds the shared receiver, through which both backends
    /// deliver results back to the facade.
    /// </summary>
    private abstract class AAmazonLoginImpl
    {
        private readonly AmazonLoginReceiver mAmazonReceiver;

        /// <summary>
        /// Being private, this constructor can be chained to only by types nested inside this
        /// class. _recv must be an AmazonLoginReceiver: any other type makes the cast yield null,
        /// and the callback setters below then dereference null.
        /// </summary>
        private AAmazonLoginImpl(ISocialReceiver _recv)
        {
            mAmazonReceiver = _recv as AmazonLoginReceiver;
        }

        /// <summary>
        /// Always builds the Android backend, whatever the platform.
        /// </summary>
        public static AAmazonLoginImpl Create(ISocialReceiver _recv)
        {
            return new AmazonLoginProvider.AAmazonLoginImpl.AndroidAmazonLoginImpl(_recv);
        }

        /// <summary>
        /// Both setters replace any earlier callback on the receiver rather than adding to it.
        /// </summary>
        public void SetAuthCallback(Action<bool, bool> _authenticateComplete)
        {
            mAmazonReceiver.OnAuthenticatePlayerComplete = _authenticateComplete;
        }

        public void SetLoginDataCallback(Action<LoginData> _loginDataReceived)
        {
            mAmazonReceiver.OnLoginDataRecieved = _loginDataReceived;
        }

        public abstract void Login();
        public abstract void TokenLogin();

        public abstract void Logout(Action<bool> _onLogoutComplete);

        public abstract void CheckAuthState(Action<bool> _authStateChecked);

        public abstract bool IsAuthenticated();

        /// <summary>
        /// Backend that needs no native code. Login succeeds at once, reporting the device
        /// identifier as the user id along with a fixed name and token, then calls the auth
        /// callback with (true, false).
        /// </summary>
        private class UnityAmazonLoginImpl : AAmazonLoginImpl
        {
            private bool mAuthenticated;

            public UnityAmazonLoginImpl(ISocialReceiver _recv) : base(_recv)
            {
            }

            public override void Login()
            {
                mAuthenticated = true;
                // The data is delivered before the auth callback, so the facade's properties are
                // already set when the caller hears of success.
                mAmazonReceiver.OnLoginDataRecieved(new LoginData()
                {
                    UserID = SystemInfo.deviceUniqueIdentifier,
                    UserName = "Amazon user",
                    AccessToken = "fake_token"
                });

                if (mAmazonReceiver.OnAuthenticatePlayerComplete != null)
                {
                    mAmazonReceiver.OnAuthenticatePlayerComplete(true, false);
                }
            }

            public override void TokenLogin()
            {
                mAuthenticated = true;
                mAmazonReceiver.OnLoginDataRecieved(new LoginData()
                {
                    UserID = SystemInfo.deviceUniqueIdentifier,
                    UserName = "Amazon user",
                    AccessToken = "fake_token"
                });

                if (mAmazonReceiver.OnAuthenticatePlayerComplete != null)
                {
                    mAmazonReceiver.OnAuthenticatePlayerComplete(true, false);
                }
            }

            /// <summary>
            /// Clears the local flag and reports success at once if a callback was given.
            /// </summary>
            public override void Logout(Action<bool> _onLogoutComplete)
            {
                mAuthenticated = false;
                if (_onLogoutComplete != null)
                {
                    _onLogoutComplete(true);
                }
            }

            public override void CheckAuthState(Action<bool> _authStateChecked)
            {
                if (_authStateChecked != null)
                {
                    _authStateChecked(mAuthenticated);
                }
            }

            public override bool IsAuthenticated()
            {
                return mAuthenticated;
            }
        }

        /// <summary>
        /// Backend that forwards each call as a static method call on a Java class; results come
        /// back asynchronously through the receiver's callbacks.
        /// </summary>
        private class AndroidAmazonLoginImpl : AAmazonLoginImpl
        {
            private readonly AndroidJavaObject mBridge;

            public AndroidAmazonLoginImpl(ISocialReceiver _recv) : base(_recv)
            {
                // The Java object is created once per backend, although every call below is
                // static.
                mBridge = new AndroidJavaObject("com.dorralin.amazon.login.AmazonLogin");
            }

            public override void Login()
            {
                mBridge.CallStatic("Login");
            }

            public override void TokenLogin()
            {
                mBridge.CallStatic("TokenLogin");
            }

            public override void Logout(Action<bool> _onLogoutComplete)
            {
                // The callback is stored before the Java call so the receiver already has it when
                // the logout result arrives.
                mAmazonReceiver.OnLogoutUserComplete = _onLogoutComplete;
                mBridge.CallStatic("Logout");
            }

            public override void CheckAuthState(Action<bool> _authStateChecked)
            {
                mAmazonReceiver.OnPlayerAuthStateChecked = _authStateChecked;
                mBridge.CallStatic("CheckAuthState");
            }

            public override bool IsAuthenticated()
            {
                // Synchronous query answered directly by the Java side.
                return mBridge.CallStatic<bool>("IsAuthenticated");
            }
        }
    }
}
