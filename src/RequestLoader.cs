/*
 * Wraps one AWebRequest at a time. Load subscribes to the request's events, starts it now or marks
 * it for a delayed start, and registers the loader with AsyncMgr. Done starts a delayed request
 * once its time has passed, and otherwise asks the request's Update. On OnDone, the subclass's
 * Parse decides whether OnComplete or OnError fires. Both loader events are one-shot. Close
 * disposes the current request and runs at the start of every Load, so a loader can be reused.
 */
using System;
using System.Text;
using Network.WebRequestBridge;
using UnityEngine;
using DebugLogs;

internal static class StringExtensions
{
    private const int MaxLogLength = 500;

    public static string Truncate(this string input, int maxLength)
    {
        // Null or empty input is returned unchanged. For example, a 700-character string with
        // maxLength 500 keeps its first 500 characters.
        if (!string.IsNullOrEmpty(input) && input.Length > maxLength)
        {
            input = input.Substring(0, maxLength);
        }

        return input;
    }

    public static string TruncateLog(this string input)
    {
        // Log text keeps its full length in the editor and is cut to 500 characters elsewhere.
        if (Application.isEditor)
        {
            return input;
        }

        return input.Truncate(MaxLogLength);
    }
}

public abstract class RequestLoader
{
    #region Events

    public event Action<RequestLoader> OnComplete;
    public event Action<RequestLoader> OnError;

    #endregion

    #region Public member functions

    public LoaderErrorCode ErrorCode
    {
        get { return _errorCode; }
    }

    public string ErrorMessage
    {
        // The action name is appended. For example, message "timeout" with action "status" gives
        // "timeout: status", and a null message still yields ": status".
        get { return _errorMessage + ": " + _actionName; }
    }

    public byte[] Bytes
    {
        get
        {
            if (_request == null)
            {
                return null;
            }

            return _request.Bytes;
        }
    }

    public string RawData
    {
        get
        {
            // The decoded text is cached, and Load resets the cache for each new request. An empty
            // body is decoded again on every call, because the cache then holds string.Empty.
            if (string.IsNullOrEmpty(_rawData))
            {
                if (_request.Bytes != null)
                {
                    _rawData = Encoding.UTF8.GetString(_request.Bytes);
                }
                else
                {
                    _rawData = string.Empty;
                }
            }

            return _rawData;
        }
    }

    public AWebRequest AWebRequest
    {
        get { return _request; }
    }

    public void Load(AWebRequest request, string actionName, float timeToStart)
    {
        // Closing first disposes any request this loader still holds, so that request's events
        // cannot reach the new run.
        Close();
        _request = request;
        // Drops the text cached from the previous response so that RawData decodes the new one.
        _rawData = string.Empty;
        _request.OnDone += LoaderOnDone;
        _request.OnError += LoaderOnError;
        _actionName = actionName;

        // A delay of zero or less starts the request at once. Otherwise Done starts it once
        // Time.time passes the deadline; for example, a delay of 2 at Time.time 10 starts it after
        // 12.
        if (timeToStart <= 0)
        {
            StartLoading();
        }
        else
        {
            _dalayedStart = true;
            _timeToStart = Time.time + timeToStart;
        }

        // The loader is registered in both cases, so a delayed request is also tracked.
        AsyncMgr.Instance.AddLoading(this);
    }

    private void StartLoading()
    {
        PrintLoadDebug();
        _request.StartRequest();
    }

    public void Load(AWebRequest request, string actionName)
    {
        Load(request, actionName, 0.0f);
    }

    #endregion

    #region Protected member functions

    protected abstract bool Parse();

    protected string _rawData = string.Empty;

    protected virtual void PrintLoadDebug()
    {
        D.Log(DbEntries.Common, string.Format("    -> Send directly to server ({0}):\n{1}\n{2}",
            _request.Url.TruncateLog(),
            Encoding.UTF8.GetString(_request.RequestBody).TruncateLog(),
            _request.GetType()));
    }

    protected virtual void PrintLoadedDebug()
    {
        var response = RawData.TruncateLog();
        D.Log(DbEntries.Common, string.Format("    <- Server response ({0}) requestBody {1}:\n {2}",
            _request.Url.TruncateLog(),
            Encoding.UTF8.GetString(_request.RequestBody).TruncateLog(),
            response));
    }

    #endregion

    #region Private member functions

    public bool Done()
    {
        // The call that starts a delayed request reports not done, so Update is first asked on the
        // following call.
        if (_dalayedStart && _timeToStart < Time.time)
        {
            _dalayedStart = false;
            StartLoading();
            return false;
        }

        // With no request, such as after Close, the loader counts as done.
        return _request == null || _request.Update();
    }

    /// <returns>Returns false if this loader is already closed</returns>
    public bool Close()
    {
        // Clears any pending delayed start, so Done will not try to start the closed request.
        _dalayedStart = false;
        var isWasOpened = false;
        if (_request != null)
        {
            _request.Dispose();
            _request = null;
            isWasOpened = true;
        }

        return isWasOpened;
    }

    private void LoaderOnDone(AWebRequest request)
    {
        // Handlers are detached before parsing, so this request cannot report to the loader a
        // second time.
        UnsubscribeLoader();
        PrintLoadedDebug();

        // Parse runs only on the request's success path. A request error skips it and keeps the
        // request's own code and message instead.
        if (Parse())
        {
            InvokeOnComplete();
        }
        else
        {
            InvokeOnError();
        }
    }

    protected void UnsubscribeLoader()
    {
        _request.OnDone -= LoaderOnDone;
        _request.OnError -= LoaderOnError;
    }

    protected void InvokeOnError()
    {
        if (OnError != null)
        {
            OnError(this);
        }

        // Both events are cleared after firing, so each subscriber receives at most one outcome
        // and a reused loader needs fresh subscriptions.
        OnComplete = null;
        OnError = null;
    }

    protected void InvokeOnComplete()
    {
        if (OnComplete != null)
        {
            OnComplete(this);
        }

        OnComplete = null;
        OnError = null;
    }

    private void LoaderOnError()
    {
        UnsubscribeLoader();
        // Copied before InvokeOnError so that ErrorCode and ErrorMessage are already readable
        // inside the OnError handlers.
        _errorCode = _request.ErrorCode;
        _errorMessage = _request.ErrorMessage;
        InvokeOnError();
    }

    #endregion

    protected string _actionName;
    protected AWebRequest _request;
    private bool _dalayedStart;
    protected LoaderErrorCode _errorCode;
    protected string _errorMessage;
    private float _timeToStart;
}
