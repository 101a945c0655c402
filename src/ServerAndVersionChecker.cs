/*
 * Sends a status request to the server through a ServerPokeTask and turns the reply into an
 * AJSValue. A resolver then vets that reply; after it, any "strings" are merged into the locale,
 * the config is initialized, and the "status" field is acted on. Only one request is in flight at
 * a time: _task is non-null while one is outstanding, and it is cleared before a reply or cancel
 * is handled. A cancelled request is sent again up to two more times before OnError reports a
 * connection failure. The nested JSONNodeAdapter wraps deserialized JSON dictionaries, arrays and
 * scalars as a read-only AJSValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

public class ServerAndVersionChecker : ServiceBase {
    public event Action<bool> OnServerStateChecked;
    public event Action<string> OnError;

    /// <summary>
    /// Counts re-sends after cancellation and is reset to 0 by Check, so one Check issues at most
    /// three requests: the first plus two retries.
    /// </summary>
    private int _statusRequestRetryIndex;
    /// <summary>
    /// In-flight task, or null when idle; Check uses it as its guard against overlapping requests.
    /// </summary>
    private ServerPokeTask _task;


    public ServerAndVersionChecker() {}

    /// <summary>
    /// _task is assigned before the request is built, so a second Check made while
    /// CreateServerPokeRequest is still pending also returns with the warning.
    /// </summary>
    public void Check() {
        RequestLoader loader = new RawLoader();

        if (_task != null) {
            DebugLogs.D.LogWarning("Loading", "Status checker task is already running");
            return;
        }

        _statusRequestRetryIndex = 0;
        _task = new ServerPokeTask(loader, Container);
        // Handlers are attached inside the build callback and before Start, so the task has
        // listeners once it runs.
        _task.CreateServerPokeRequest(() => {
            _task.OnComplete += TaskOnComplete;
            _task.OnCancel += TaskOnCancel;
            _task.Start();
            DebugLogs.D.Log("Loading", "    -> status requested");
        }, Container);
    }

    /// <summary>
    /// Clears _task and detaches both handlers before parsing, so a later Check or a retry can
    /// start cleanly. Uses the loader's parsed Data when it is a JSONLoader and otherwise wraps the
    /// raw text.
    /// </summary>
    private void TaskOnComplete(ATask task) {
        var serverTask = task as ServerPokeTask;
        if (serverTask == null) {
            throw new Exception("task must be ServerPokeTask in ServerAndVersionChecker.TaskOnComplete");
        }
        DebugLogs.D.Log("Loading", "    <- status response:\n" + serverTask.Loader.RawData);

        _task = null;
        serverTask.OnComplete -= TaskOnComplete;
        serverTask.OnCancel -= TaskOnCancel;

        var jsonLoader = serverTask.Loader as JSONLoader;
        AJSValue rawResponce = null;
        try {
            rawResponce = jsonLoader != null ? jsonLoader.Data : new JSONNodeAdapter(serverTask.Loader.RawData);
        } catch (Exception) {
            // After this error rawResponce stays null and is still passed to the resolver below.
            TryInvokeOnError(Locale.Instance.GetString("server_config_invalid"));
        }

        // The resolver reports success through a callback; rawResponce is captured so the
        // follow-up step can read the same response.
        Container.Use<IServerMessageResolver>().ResolveMessage(rawResponce, success => OnMessageResolveComplete(success, rawResponce));
    }

    /// <summary>
    /// status stays null unless resolution succeeded and a response exists, and a null or empty
    /// status ends in the server_config_invalid error. Example: {"status":"ok","strings":{"a":"b"}}
    /// adds a to b in the locale, initializes the config and calls ProcessResponce("ok").
    /// </summary>
    private void OnMessageResolveComplete(bool success, AJSValue rawResponce) {
        string status = null;

        if (success) {
            if (rawResponce != null) {
                if (rawResponce.HasProperty("strings")) {
                    var stringsJson = rawResponce.GetProperty("strings");

                    if (!stringsJson.IsNull) {
                        var stringsDict = new Dictionary<string, string>();
                        var names = stringsJson.GetPropertyNames();
                        foreach (var name in names) {
                            stringsDict.Add(name, stringsJson[name].AsString);
                        }

                        Locale.Instance.AddLocaleStrings(stringsDict);
                    } else {
                        TryInvokeOnError(Locale.Instance.GetString("server_config_invalid"));
                    }
                }

                Container.Use<IConfig>().Initialize(rawResponce);

                // For a JSONNodeAdapter, a missing "status" yields a null-wrapped value whose
                // AsString is null, which leads to the error branch.
                status = rawResponce.GetProperty("status").AsString;
            }
        }

        if (!string.IsNullOrEmpty(status)) {
            ProcessResponce(status);
        } else {
            TryInvokeOnError(Locale.Instance.GetString("server_config_invalid"));
        }
    }

    private void TryInvokeOnError(string message) {
        if (OnError != null) {
            OnError(message);
        }
    }

    /// <summary>
    /// Each cancel sends a fresh request with a new RawLoader and bumps the counter 0 to 1 to 2. A
    /// third cancel raises a fixed English message instead of a localized one.
    /// </summary>
    private void TaskOnCancel(ATask task) {
        var serverTask = task as ServerPokeTask;
        if (serverTask == null) {
            throw new Exception("task must be ServerPokeTask in ServerAndVersionChecker.TaskOnCancel");
        }

        _task = null;
        serverTask.OnComplete -= TaskOnComplete;
        serverTask.OnCancel -= TaskOnCancel;

        if (_statusRequestRetryIndex < 2) {
            _statusRequestRetryIndex++;
            DebugLogs.D.LogWarning("Loading", "Retry Status request: " + _statusRequestRetryIndex);

            _task = new ServerPokeTask(new RawLoader(), Container);
            _task.CreateServerPokeRequest(() => {
                _task.OnComplete += TaskOnComplete;
                _task.OnCancel += TaskOnCancel;
                _task.Start();
                DebugLogs.D.Log("Loading", "    -> status requested");
            }, Container);
        } else {
            if (OnError != null) {
                OnError("Server connection error. Please restart the game.");
            }
        }
    }

    /// <summary>
    /// Statuses other than these four raise no event and show no dialog.
    /// </summary>
    private void ProcessResponce(string status) {
        switch (status) {
        case "ok":
            TryInvokeServerStateChecked(true);
            break;

        case "offer_update":
            ShowWrongVersionStatusDialog(true);
            break;

        case "force_update":
            ShowWrongVersionStatusDialog(false);
            break;

        case "maintenance":
            ShowServerIsDeadDialog();
            break;
        }
    }

    /// <summary>
    /// In the Battle scene no dialog appears, and even a forced update is treated as declined. That
    /// path ends in OnServerStateChecked(true).
    /// </summary>
    private void ShowWrongVersionStatusDialog(bool isSoftUpdate) {
        var scenesController = this.Use<IScenesController>();
        if (scenesController.CurrentScene != GameScene.Battle) {
            if (isSoftUpdate) {
                ShowVersionUpdateDialog();
            } else {
                ShowVersionDeprecatedDialog();
            }
        } else {
            UpdateVersionAccepted(false);
        }
    }

    private void TryInvokeServerStateChecked(bool state) {
        if (OnServerStateChecked != null) {
            OnServerStateChecked(state);
        }
    }

    /// <summary>
    /// The single-button dialog passes its result to UpdateVersionAccepted, so a false result lets
    /// the game continue like a declined soft update.
    /// </summary>
    private void ShowVersionDeprecatedDialog() {
        Locator.DialogManager.ActionListener.ShowOkDialog(string.Empty, Locale.Instance.GetString("need_update"), Locale.Instance.GetString("ok_button"), UpdateVersionAccepted);
    }

    /// <summary>
    /// On acceptance the app reload is requested first, and then the store page from the config's
    /// UpdateURL is opened.
    /// </summary>
    private void UpdateVersionAccepted(bool accepted) {
        if (accepted) {
            Locator.Updater.ReloadApp(ReloadResaon.UpdateVersionAccepted, true, new string[0]);
            Application.OpenURL(Container.Use<IConfig>().UpdateURL);
        } else {
            TryInvokeServerStateChecked(true);
        }
    }


    private void ShowVersionUpdateDialog() {
        Locator.DialogManager.ActionListener.ShowYesNoDialog(
            string.Empty,
            Locale.Instance.GetString("can_update"),
            Locale.Instance.GetString("ok_button"),
            Locale.Instance.GetString("cancel_button"),
            UpdateVersionAccepted
        );
    }

    private void ShowServerIsDeadDialog() {
        Locator.DialogManager.ActionListener.ShowOkDialog(
            string.Empty,
            Locale.Instance.GetString("server_error_try_again_later"),
            Locale.Instance.GetString("ok_button"),
            ReloadApplication
        );
    }

    /// <summary>
    /// On a non-accepted result nothing happens, and no event is raised for the maintenance case.
    /// </summary>
    private void ReloadApplication(bool accepted) {
        if (accepted) {
            Locator.Updater.ReloadApp(ReloadResaon.ServerIsDead, true, new string[0]);
        }
    }

    /// <summary>
    /// Detaches from a running task so its late completion or cancel no longer reaches this object,
    /// then drops all event subscribers.
    /// </summary>
    protected override void OnDispose() {
        base.OnDispose();

        if (_task != null) {
            _task.OnComplete -= TaskOnComplete;
            _task.OnCancel -= TaskOnCancel;
            _task = null;
        }

        OnServerStateChecked = null;
        OnError = null;
    }

    #region JSON adapter


    /// <summary>
    /// The public constructor parses JSON text; the private one wraps one already-deserialized
    /// value. Flags set by the private constructor decide which As* property holds meaning, and
    /// IsObject is true for anything not null, bool, number or string, arrays included.
    /// </summary>
    public class JSONNodeAdapter : AJSValue {
        private Dictionary<string, object> _node;

        public JSONNodeAdapter(string node) {
            _text = node;
            // When the text's top level is not a JSON object, the cast leaves _node null, so
            // HasProperty is false and Size is 0.
            _node = JsonUtils.Deserialize(node) as Dictionary<string, object>;
        }

        private string _text;
        public string Text { get { return _text; } }

        /// <summary>
        /// Scalars set one flag and leave _node as an empty dictionary, so GetPropertyNames and
        /// ToList on them return empty lists.
        /// </summary>
        private JSONNodeAdapter(object node) {
            _node = new Dictionary<string, object>();

            if (node == null) {
                _isNull = true;
            } else if (node is Boolean) {
                _isBool = true;
                _asBool = (Boolean)node;
            } else if (node is Int32) {
                _isNumber = true;
                // Only one numeric field is filled: an Int32 of 3 gives AsInt 3 and AsNumber 0,
                // while a Double of 3.5 gives AsNumber 3.5 and AsInt 0.
                _asInt = (Int32)node;
            } else if (node is Double) {
                _isNumber = true;
                _asNumber = (Double)node;
            } else if (node is String) {
                _isString = true;
                _asString = node.ToString();
            } else if (node is Array) {
                Array arr = node as Array;
                for (int i = 0; i < arr.Length; i++) {
                    // Arrays become a dictionary keyed by index text, so [x,y] becomes
                    // {"0":x,"1":y} and is reachable by both indexers.
                    _node.Add(i.ToString(), arr.GetValue(i));
                }
            } else {
                // Any other type that is not a Dictionary<string, object> casts to null, leaving
                // Size 0 and HasProperty false.
                _node = node as Dictionary<string, object>;
            }
        }

        #region Value Data

        private readonly Boolean _asBool;
        public override bool AsBool { get { return _asBool; } }

        private readonly Int32 _asInt;
        public override int AsInt { get { return _asInt; } }

        private readonly Double _asNumber;
        public override double AsNumber { get { return _asNumber; } }

        private readonly String _asString;
        public override string AsString { get { return _asString; } }


        public override Int32 Size { get { return (_node == null) ? 0 : _node.Count; } }

        /// <summary>
        /// Position is taken from the dictionary's enumeration order through ElementAt, which walks
        /// the entries on each call. An out-of-range or negative index returns null.
        /// </summary>
        public override AJSValue this[Int32 i] {
            get {
                if (i < 0 || _node == null || i >= _node.Count) { return null; }
                return new JSONNodeAdapter(_node.ElementAt(i).Value);
            }
        }

        public override AJSValue this[string name] {
            // Unlike GetProperty, this indexes the dictionary directly, so a missing name throws
            // instead of returning a null-wrapped value.
            get { return new JSONNodeAdapter(_node[name]); }
        }

        private readonly Boolean _isBool;
        public override bool IsBool { get { return _isBool; } }

        private readonly Boolean _isNull;
        public override bool IsNull { get { return _isNull; } }

        private readonly Boolean _isNumber;
        public override bool IsNumber { get { return _isNumber; } }

        private readonly Boolean _isString;
        public override bool IsString { get { return _isString; } }
        public override bool IsObject { get { return !IsNull && !IsBool && !IsNumber && !IsString; } }

        public override AJSValue Invoke(string method, AJSValue[] values) {
            throw new NotImplementedException();
        }

        #endregion

        #region Objects Data

        public override Boolean HasProperty(string name) {
            return _node != null && _node.ContainsKey(name);
        }

        public override AJSValue GetProperty(string name) {
            // A missing property gives an adapter wrapping null, whose IsNull is true, so callers
            // can test it without catching exceptions.
            var value = HasProperty(name) ? _node[name] : null;
            return new JSONNodeAdapter(value);
        }

        public override void SetProperty(string name, AJSValue v) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Iterates _node directly, so it needs a non-null _node, as with a top-level JSON object.
        /// </summary>
        public override List<string> GetPropertyNames() {
            var props = new List<string>();
            foreach (var key in _node.Keys) {
                props.Add(key);
            }
            return props;
        }

        #endregion

        #region List Data

        public override List<AJSValue> ToList() {
            var list = new List<AJSValue>();
            foreach (var item in _node) {
                list.Add(new JSONNodeAdapter(item.Value));
            }
            return list;
        }

        #endregion

        public Type GetInnerType() {
            throw new NotImplementedException();
        }

        #region IEnumerable

        /// <summary>
        /// Yields each value wrapped in a new adapter, in the dictionary's enumeration order.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            foreach (KeyValuePair<string, object> v in _node)
                yield return new JSONNodeAdapter(v.Value);
        }
        #endregion
    }
    #endregion
}
