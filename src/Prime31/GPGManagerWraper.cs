/*
 * Lazily created singleton that re-raises the Play Games sign-in events as instance events and
 * forwards sign-in calls and queries to the static plugin API. Its constructor subscribes to the
 * static events once, so listeners attach to this instance instead.
 */
using Infrastracture.Services;
using Prime31;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Prime31
{
    public class GPGManagerWraper
    {
        // Events
        public event Action<string> authenticationSucceededEvent = delegate (string a) { };
        public event Action<string> authenticationFailedEvent = delegate (string a) { };
        public event Action userSignedOutEvent = delegate () {};

        #region Singleton

        private static GPGManagerWraper instance;

        /// <summary>
        /// The instance is created on first access, which is also when the static event
        /// subscriptions are made.
        /// </summary>
        public static GPGManagerWraper I {
            get {
                if (instance == null) {
                    instance = new GPGManagerWraper();
                }
                return instance;
            }
        }

        #endregion

        private GPGManagerWraper()
        {
            GPGManager.authenticationSucceededEvent += (s) =>
            {
                this.authenticationSucceededEvent(s);
            };
            GPGManager.authenticationFailedEvent += (s)=>
            {
                this.authenticationFailedEvent(s);
            };
            GPGManager.userSignedOutEvent += () =>
            {
                this.userSignedOutEvent();
            };
        }

        public void enableDebugLog(bool shouldEnable)
        {
            PlayGameServices.enableDebugLog(shouldEnable);
        }

        public void attemptSilentAuthentication()
        {
            PlayGameServices.attemptSilentAuthentication();
        }

        public void authenticate()
        {
            PlayGameServices.authenticate();
        }

        public GPGPlayerInfo getLocalPlayerInfo()
        {
            return PlayGameServices.getLocalPlayerInfo();
        }

        public bool isSignedIn()
        {
            return PlayGameServices.isSignedIn();
        }
    }
}
