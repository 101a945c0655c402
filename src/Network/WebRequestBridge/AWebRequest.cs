/*
 * Abstract base for a single web request. Subclasses expose the URL, body, response bytes or asset
 * bundle and the error details. They report the outcome through the protected invokers, which drop
 * every subscriber after firing.
 */
using System;
using UnityEngine;
using DebugLogs;

namespace Network.WebRequestBridge
{
    public abstract class AWebRequest : IDisposable
    {
        public event Action<AWebRequest> OnDone;
        public event Action OnError;

        public bool Disposed { get; private set; }

        public abstract string Url { get;}
        public abstract LoaderErrorCode ErrorCode { get; }
        public abstract string ErrorMessage { get;}
        public abstract void StartRequest();
        public abstract bool Update();
        public abstract byte[] Bytes { get; }
        public abstract byte[] RequestBody { get; }
        public abstract AssetBundle AssetBundle { get; }

        protected void InvokeDone()
        {
            // Subscribers are cleared only when OnDone had a listener, so a completion that nobody
            // listens to leaves any OnError subscribers attached.
            if (OnDone != null)
            {
                OnDone(this);
                ClearEvents();
            }
        }
        protected virtual void InvokeError()
        {
            // The failure is logged even when no handler is attached.
            D.Log(DbEntries.Common, string.Format("Cant load cause: '{0}/{1}' Url: {2}", ErrorMessage, ErrorCode, Url));

            if (OnError != null)
            {
                OnError();
                ClearEvents();
            }
        }

        protected void ClearEvents()
        {
            OnDone = null;
            OnError = null;
        }

        public void Dispose()
        {
            // Repeat calls return early, so OnDispose runs at most once per instance.
            if (Disposed)
            {
                return;
            }

            OnDispose();
            Disposed = true;
        }


        /// <summary>
        /// The base version only drops event subscribers, so after disposal a later InvokeDone or
        /// InvokeError call reaches no handler.
        /// </summary>
        protected virtual void OnDispose()
        {
            ClearEvents();
        }
    }
}
