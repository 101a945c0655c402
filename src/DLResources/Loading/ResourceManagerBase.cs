/*
 * Downloads the server resource manifest, retrying on failure, parses its JSON into a shared
 * Manifest and then answers bundle and asset queries from it. StartLoadManifest begins the chain:
 * a RawLoader fetches the manifest URL, and errors go to a retry handler with growing pauses.
 * Success goes through text extraction and JSON parsing, which ends in either ManifestLoaded or
 * OnError. Each stage is timed and logged through paired start and stop events keyed by the event
 * name, and a bundled internal manifest can also be merged into the same Manifest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Network.WebRequestBridge;
using UnityEngine;
using Formatting = Newtonsoft.Json.Formatting;

namespace DLResources.Loading
{
    public abstract class ResourceManagerBase : ServiceBase
    {
        public abstract bool NeedUnloadImmediately(string name);

        public abstract bool AllowUnload(string name);

        #region Callbacks

        public event Action ManifestLoaded;

        public event Action OnError;

        #endregion

        #region Public

        /// <summary>
        /// Shared by the server and internal loading paths and by every query method below; it is
        /// filled in place and never replaced.
        /// </summary>
        protected readonly Manifest Manifest = new Manifest();

        protected void InvokeInitDoneEvent()
        {
            if (this.ManifestLoaded != null)
                this.ManifestLoaded();
        }

        /// <summary>
        /// The OnError handler list is cleared after one invocation, so subscribers hear about a
        /// failure once and must subscribe again for a later load; ManifestLoaded is not cleared
        /// this way.
        /// </summary>
        protected void InvokeErrorEvent()
        {
            if (this.OnError != null)
                this.OnError();

            this.OnError = null;
        }

        public virtual void StartLoadManifest()
        {
            // Resetting the counter gives each new load the full set of retries.
            this._currentAttempt = 0;
            this.StopEvent(EvtLoadingSender.LoadingEvent._020_unload_bundles);
            this.StartEvent(EvtLoadingSender.LoadingEvent._030_manifest_loading);
            this.StartManifestLoading(0);
        }

        private void StartEvent(EvtLoadingSender.LoadingEvent _event)
        {
            // The "000" marker records a stage start, and the timer is keyed by the event's name
            // so StopEvent can find it.
            UserEventLog.LogEvent(UserEventType.loading_evt,
                                  null,
                                  _event.ToString(),
                                  "000",
                                  "0");
            TimeTracker.Instance.Start(_event.ToString());
        }

        private void StopEvent(EvtLoadingSender.LoadingEvent _event)
        {
            // Ends the timer started under the same name and logs its elapsed value with the "100"
            // marker, so it relies on StartEvent having been called for that name.
            UserEventLog.LogEvent(UserEventType.loading_evt,
                                  null,
                                  _event.ToString(),
                                  "100",
                                  TimeTracker.Instance.End(_event.ToString()).ToString());
        }


        public virtual void UnInit()
        {
            // Only a request still in flight is disposed, because the field is nulled once loading
            // succeeds or retries run out.
            if (!(this._manifestLoader == null))
                this._manifestLoader.AWebRequest.Dispose();
        }

        #endregion

        #region Private

        private int _currentAttempt;

        /// <summary>
        /// Pause before each retry, indexed by the number of retries already made; its length sets
        /// the retry limit.
        /// </summary>
        private readonly int[] _retryPauses = new int[]
        {
            1,
            4,
            8,
            16,
            32
        };

        private RawLoader _manifestLoader;

        private void StartManifestLoading(int timeToStart)
        {
            // The URL is read from config on every attempt, so each retry uses the current value.
            AWebRequest req = this.Use<IRequestFactory>().CreateWebRequest(this.Use<IConfig>().ManifestURL);

            DebugLogs.D.Log("Resources", "Start loading manifest: " + this.Use<IConfig>().ManifestURL);
            // A fresh loader per attempt; UnInit disposes whichever one is current.
            this._manifestLoader = new RawLoader();
            this._manifestLoader.OnComplete += ProcessInitialLoading;
            this._manifestLoader.OnError += ManifestLoaderOnError;
            this._manifestLoader.Load(req, "manifest", timeToStart);
        }

        private void ManifestLoaderOnError(RequestLoader requestLoader)
        {
            // Detaching from the failed loader keeps it from calling back into this object again.
            requestLoader.OnComplete -= this.ProcessInitialLoading;
            requestLoader.OnError -= this.ManifestLoaderOnError;

            // Check if we have any try to load manifest again
            if (this._currentAttempt < this._retryPauses.Length)
            {
                // Example: the first failure has _currentAttempt 0 and retries with pause 1; the
                // fifth uses 32, and the sixth failure gives up, making six requests in all.
                this.StartManifestLoading(this._retryPauses[this._currentAttempt]);
                ++this._currentAttempt;
            }
            else // No more attempts
            {
                this._manifestLoader = null;
                DebugLogs.D.LogError("Resources", "Manifest loading fail: " + requestLoader.ErrorMessage);
                this.InvokeErrorEvent();
            }
        }

        private void ProcessInitialLoading(RequestLoader manifest)
        {
            // Cleared first so UnInit won't dispose a request that has already finished.
            this._manifestLoader = null;
            StopEvent(EvtLoadingSender.LoadingEvent._030_manifest_loading);
            StartEvent(EvtLoadingSender.LoadingEvent._031_manifest_parse);

            DebugLogs.D.Log("Resources", "manifest loaded");
            bool error = false;
            string manifestText = String.Empty;
            try
            {
                manifestText = manifest.RawData;
            }
            catch (Exception e)
            {
                DebugLogs.D.LogError("Resources", "ManifestParse: " + e.Message);
                error = true;
            }
            finally
            {
                // Close runs even when reading RawData throws, so the request is released on both
                // paths.
                manifest.Close();
            }

            if (error)
            {
                StartEvent(EvtLoadingSender.LoadingEvent._0311_manifest_get_text_error);
                this.InvokeErrorEvent();
            }
            else
            {
                this.ParseJsonManifrest(manifestText);
            }
        }

        private void ParseJsonManifrest(string manifestText)
        {
            // Null or empty text counts as a failure rather than as an empty manifest.
            if (String.IsNullOrEmpty(manifestText))
            {
                StartEvent(EvtLoadingSender.LoadingEvent._0313_manifest_string_empty);
                this.InvokeErrorEvent();
                return;
            }
            try
            {
                AddBundlesFromServerManifest(manifestText);
            }
            catch (Exception e)
            {
                DebugLogs.D.LogError("Resources", String.Format("Manifest parse error! Manifest Text:\n{0}\n", manifestText));
                DebugLogs.D.LogException("Resources", e);
                StartEvent(EvtLoadingSender.LoadingEvent._0312_manifest_proxy_error);
                // Opens one of two help pages, chosen by the IsIntVersion config flag, before
                // reporting the error.
                UnityEngine.Application.OpenURL(this.Use<IConfig>().IsIntVersion ? "http://forum.example/faq-en" : "http://forum.example/faq-ru");
                this.InvokeErrorEvent();
                return;
            }

            // Subscribers run before the parse timer is stopped, so their time is included in the
            // logged duration.
            this.InvokeInitDoneEvent();

            StopEvent(EvtLoadingSender.LoadingEvent._031_manifest_parse);
        }

        protected virtual void AddBundlesFromServerManifest(string manifestText)
        {
            var parsedManifest = Utils.JsonUtils.Deserialize<Dictionary<string, Bundle>>(manifestText);
            // Server entries are added with true, while the internal manifest uses false; how that
            // flag is applied is up to Manifest.
            Manifest.AddBundles(parsedManifest, true);
            // Diagnostic only: logs the whole manifest when no bundle lists a "key_map" resource,
            // which also happens for an empty manifest since All is true on no items.
            if (parsedManifest.SelectMany(p=>p.Value.Resources).All(p => p != "key_map"))//только для логов
            {
                DebugLogs.D.Log("Resources", String.Format("key_map not found!\nbundles json:{1}\nManifest Text:\n{0}\n", manifestText, Utils.JsonUtils.Serialize(parsedManifest, Formatting.None)));
            }
            // Logs the version ResourceLoader reports for "serverContext" beside the manifest's
            // version of the JS.unity3d bundle.
            DebugLogs.D.Log("Resources", String.Format("new js.unity3d. \r\n loader version= {0} \r\n manifest version={1}", Use<ResourceLoader>().GetResVersion("serverContext")
                , Manifest.GetBundleVersionByName("JS.unity3d")));
        }

        #endregion

        /// <summary>
        /// Resources.Load path, given without a file extension as Unity requires.
        /// </summary>
        private const string InternalManifestPath = "Bundles/Resources";

        #region Public

        /// <summary>
        /// These queries forward to Manifest, so their results reflect only what has been merged
        /// into it so far.
        /// </summary>
        public virtual List<string> GetLoadList(GameScene scene)
        {
            return Manifest.GetLoadList(scene);
        }

        public IEnumerable<AssetInfo> GetResourcesNamesFromBundle(string name)
        {
            return Manifest.GetResourceNamesFromBandle(name);
        }

        public int GetBundleVersionByName(string name)
        {
            return Manifest.GetBundleVersionByName(name);
        }

        public string GetBundleCrc(string bundleName)
        {
            return Manifest.GetBundleCRCByName(bundleName);
        }

        public bool AssetExists(string assetName)
        {
            return Manifest.AssetExist(assetName);
        }

        public bool IsBundleExist(string bundleName)
        {
            return Manifest.IsBundleExist(bundleName);
        }

        #endregion

        #region Private

        /// <summary>
        /// A missing asset or empty text returns silently and parse errors are only logged, so this
        /// never raises OnError and callers cannot tell whether anything was added.
        /// </summary>
        protected void TryLoadInternalResourceManifest()
        {
            string path = InternalManifestPath;

            var textAssset = UnityEngine.Resources.Load<TextAsset>(path);
            if (textAssset == null)
            {
                DebugLogs.D.Log("Resources", "Не удалось найти файл манифест по вшитым ресурсам");
                return;
            }

            string manifestJson = textAssset.text;
            if (String.IsNullOrEmpty(manifestJson))
            {
                return;
            }

            try
            {
                this.Manifest.AddBundles(Utils.JsonUtils.Deserialize<Dictionary<string, Bundle>>(manifestJson), false);
            }
            catch (Exception e)
            {
                DebugLogs.D.Log("Resources", "Inner manifest load error!" + e);
            }
        }

        public bool IsInternal(string bundle)
        {
            return this.Manifest.IsInternal(bundle);
        }

        #endregion

        public string GetLocalAssetPath(string assetName)
        {
            return Manifest.GetLocalAssetPath(assetName);
        }

        /// <summary>
        /// Получить бандл по префабу
        /// </summary>
        public string GetBundleName(string prefabName)
        {
            return this.Manifest.GetBundleByResName(prefabName);
        }

        public IEnumerable<AssetInfo> GetNeighbourAssets(string assetName)
        {
            return this.Manifest.GetNeighbourAssets(assetName);
        }

    }
}
