/*
 * Loads a JSON manifest of bundle versions and CRCs from Config.Instance.ManifestURL. It then
 * downloads the content bundle chosen for the build type and parses the XML text asset inside it
 * into the bundles to load at start. Control moves through callbacks: Init starts the manifest
 * request, ProcessInitialLoading and ParseJSONManifrest fill mAssetVersions, InitContentLoader
 * starts the bundle request, and ProcessContentLoading hands ParseContent's result to
 * InvokeInitDoneEvent. A failing request is retried with the pauses in mRetryPauses before
 * InvokeErrorEvent is raised. The public lookups read mAssetVersions, AssetsByBundle and the two
 * name lists, so they give real answers only after parsing has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Network.WebRequestBridge;
using UnityEngine;
using System.Xml;
using System.IO;

namespace DLResources.Loading.CDN
{
    public class ResourceManagerCDN : ResourceManager
    {
        /// <summary>
        /// Maps a bundle file name to its manifest version (Key, -1 when the manifest gives none)
        /// and CRC string (Data, empty when absent or "0"). The whole map is replaced on each
        /// manifest parse.
        /// </summary>
        private Dictionary<string, Pair<int, string>> mAssetVersions = new Dictionary<string, Pair<int, string>>();
        /// <summary>
        /// Bundles whose content entry set UnloadBundle to true; IsUnCached reads this list.
        /// </summary>
        private List<string> mUncachedBundles = new List<string>();
        /// <summary>
        /// Bundles marked LoadOnStart in the content XML; IsUnloadable reads this list.
        /// </summary>
        private List<string> mUnloadable = new List<string>();
        /// <summary>
        /// Index into mRetryPauses for the request in flight; it is reset to 0 before the manifest
        /// phase and again before the content phase.
        /// </summary>
        private int mCurrentAttempt;
        private RawLoader mManifestLoader;
        private BundleLoader mContentLoader;
        /// <summary>
        /// Delays for successive retries: after the first failure the request restarts with 1, then
        /// 4, then 8. A fourth failure ends the phase with an error, so each phase makes at most
        /// four requests.
        /// </summary>
        private readonly int[] mRetryPauses = new [] { 1, 4, 8 };

        /// <summary>
        /// Returns -1 when the name is not in the manifest, the same value ParseJSONManifrest
        /// stores for entries without "ver".
        /// </summary>
        public int GetResourceVersion(string _resName)
        {
            return mAssetVersions.ContainsKey(_resName) ? mAssetVersions[_resName].Key : -1;
        }

        /// <summary>
        /// Starts the load sequence. The _030 timer started here is stopped in
        /// ProcessInitialLoading, and each later phase stops the previous event before starting its
        /// own.
        /// </summary>
        public override void Init()
        {
            mCurrentAttempt = 0;
            StopEvent(EvtLoadingSender.LoadingEvent._020_unload_bundles);
            StartEvent(EvtLoadingSender.LoadingEvent._030_manifest_loading);
            StartManifestLoading(0);
        }

        /// <summary>
        /// Disposes the web request of whichever loader is still in flight. Both fields are set to
        /// null once their phase completes or gives up, so finished loaders are skipped.
        /// </summary>
        public override void UnInit()
        {
            if (mContentLoader != null)
            {
                mContentLoader.AWebRequest.Dispose();
            }
            if (mManifestLoader != null)
            {
                mManifestLoader.AWebRequest.Dispose();
            }
        }
        
        /// <summary>
        /// Creates a fresh RawLoader for each attempt and wires it to the completion and error
        /// handlers; _timeToStart is passed to Load as the delay before the request starts.
        /// </summary>
        private void StartManifestLoading(int _timeToStart)
        {
            var www = WebRequestFactory.Instance.CreateWebRequest(Config.Instance.ManifestURL);

            DebugLogs.D.Log("start loading manifest:" + Config.Instance.ManifestURL);

            mManifestLoader = new RawLoader();
            mManifestLoader.OnComplete += ProcessInitialLoading;
            mManifestLoader.OnError += ManifestLoaderOnError;
            mManifestLoader.Load(www, "manifest", _timeToStart);
        }

        /// <summary>
        /// Detaches the handlers from the failed loader before retrying, so it can no longer call
        /// back. Example: with mCurrentAttempt at 0 the request restarts with pause 1 and the
        /// counter becomes 1; at 3 the array is exhausted, so the loader is dropped and the error
        /// event raised.
        /// </summary>
        private void ManifestLoaderOnError(RequestLoader _requestLoader)
        {
            _requestLoader.OnComplete -= ProcessInitialLoading;
            _requestLoader.OnError -= ManifestLoaderOnError;

            if (mCurrentAttempt < mRetryPauses.Length)
            {
                StartManifestLoading(mRetryPauses[mCurrentAttempt]);
                mCurrentAttempt++;
            }
            else
            {
                mManifestLoader = null;
                DebugLogs.D.LogError("Manifest loading fail: " + _requestLoader.ErrorMessage);
                InvokeErrorEvent();
            }
        }

        /// <summary>
        /// Reads RawData inside try, so a failure to get the text is reported as the _0311 event
        /// plus an error instead of being thrown. The loader is closed in either case before
        /// parsing starts.
        /// </summary>
        private void ProcessInitialLoading(RequestLoader _manifest)
        {
            mManifestLoader = null;
            
            StopEvent(EvtLoadingSender.LoadingEvent._030_manifest_loading);
            StartEvent(EvtLoadingSender.LoadingEvent._031_manifest_parse);

            DebugLogs.D.Log("manifest loaded");
            var puredGetTextError = false;
            string text = string.Empty;
            try
            {
                text = _manifest.RawData;

            }
            catch (Exception e)
            {
                DebugLogs.D.LogError("ManifestParse: " + e.Message);
                puredGetTextError = true;
            }finally
            {
                _manifest.Close();
            }

            if (puredGetTextError)
            {
                StartEvent(EvtLoadingSender.LoadingEvent._0311_manifest_get_text_error);
                InvokeErrorEvent();
            }
            else
            {
                ParseJSONManifrest(text);
            }
        }

        /// <summary>
        /// Expects a JSON object whose values are either objects with optional "ver" and "crc"
        /// fields or plain numbers taken as the version. Example:
        /// {"A.unity3d":{"ver":3,"crc":"0"},"B.unity3d":7} yields A → (3, empty) and B → (7,
        /// empty); a missing "ver" leaves -1.
        /// </summary>
        private void ParseJSONManifrest(string _manifestText)
        {
            if (string.IsNullOrEmpty(_manifestText))
            {
                StartEvent(EvtLoadingSender.LoadingEvent._0313_manifest_string_empty);
                InvokeErrorEvent();
                return;
            }

            // Replaced before deserializing, so a failed parse leaves an empty map rather than the
            // previous manifest's entries.
            mAssetVersions = new Dictionary<string, Pair<int, string>>();

            Dictionary<string, object> manifest = null;
            try
            {
                manifest = JsonReader.Deserialize(_manifestText) as Dictionary<string, object>;
            }
            catch (JsonDeserializationException)
            {
                DebugLogs.D.Log("Manifest parse error!");
            }

            if (manifest != null)
            {
                foreach (var p in manifest)
                {
                    var v = -1;
                    var c = string.Empty;
                    var dictionary = p.Value as Dictionary<string, object>;
                    if (dictionary != null)
                    {
                        if(dictionary.ContainsKey("ver"))
                        {
                            v = (int) dictionary["ver"];
                        }
                        if(dictionary.ContainsKey("crc"))
                        {
                            c = (string) dictionary["crc"];
                            if (c == "0")
                                c = string.Empty;
                        }
                    }
                    else if (p.Value is long)
                    {
                        // A bare number that arrives as a long is unboxed as long first, since
                        // unboxing a boxed long straight to int would throw.
                        v = (int) (long) p.Value;
                    }

                    mAssetVersions.Add(p.Key, new Pair<int, string>(v, c));
                }

                InitContentLoader();
            }
            else
            {
                // A reply that is not a JSON object is logged as _0312. A help page is opened in
                // the browser, chosen by whether the build is one of the three INT types, and the
                // error event is raised.
                StartEvent(EvtLoadingSender.LoadingEvent._0312_manifest_proxy_error);
                if (Config.Instance.BuildTypeId == Config.BuildType.iOS_INT || Config.Instance.BuildTypeId == Config.BuildType.iOS_INT_HD || Config.Instance.BuildTypeId == Config.BuildType.Android_INT)
                {
                    Application.OpenURL("http://forum.example/showthread.php?faq");
                }
                else
                {
                    Application.OpenURL("http://forum.example/forumdisplay.php?faq-local");
                }

                InvokeErrorEvent();
            }
        }

        /// <summary>
        /// Resets the attempt counter so the content phase gets its own full set of retries.
        /// </summary>
        private void InitContentLoader()
        {
            StopEvent(EvtLoadingSender.LoadingEvent._031_manifest_parse);
            StartEvent(EvtLoadingSender.LoadingEvent._032_content_loading);
                
            mCurrentAttempt = 0;
            StartContentLoading(0);
        }

        /// <summary>
        /// The bundle URL and version come from the manifest entry named by the build's content
        /// name plus ".unity3d". That entry must exist, because the dictionary indexer throws on a
        /// missing key.
        /// </summary>
        private void StartContentLoading(int _timeToStart)
        {
            var contentName = GetCurrentContentName();
            var www =
                WebRequestFactory.Instance.CreateBundleRequest(ResourceQueue.GetBundleUrl(contentName + ".unity3d",
                    mAssetVersions[contentName + ".unity3d"].Key));

            mContentLoader = new BundleLoader();

            mContentLoader.OnComplete += ProcessContentLoading;
            mContentLoader.OnError += LoaderOnOnError;
            // CONTENT_NAME is passed as the loader's label whichever content variant is being
            // fetched.
            mContentLoader.Load(www, CONTENT_NAME, _timeToStart);

            DebugLogs.D.Log(string.Format("Start loading content bundle :{0} ver {1}", contentName,
                mAssetVersions[contentName + ".unity3d"].Key));
        }

        /// <summary>
        /// Uses the same retry schedule as the manifest phase. The content request restarts with
        /// mRetryPauses[mCurrentAttempt] until the array is exhausted, then the loader is dropped
        /// and the error event raised.
        /// </summary>
        private void LoaderOnOnError(RequestLoader _requestLoader)
        {
            _requestLoader.OnComplete -= ProcessInitialLoading;
            _requestLoader.OnError -= ManifestLoaderOnError;

            if (mCurrentAttempt < mRetryPauses.Length)
            {
                StartContentLoading(mRetryPauses[mCurrentAttempt]);
                mCurrentAttempt++;
            }
            else
            {
                mContentLoader = null;
                DebugLogs.D.LogError("Content loading fail: " + _requestLoader.ErrorMessage);
                InvokeErrorEvent();
            }
        }

        /// <summary>
        /// Rejects a null result, a loader that is not a BundleLoader, and a bundle that failed to
        /// open. Each case gets a warning and the error event before any processing events are
        /// logged.
        /// </summary>
        private void ProcessContentLoading(RequestLoader _content)
        {
            mContentLoader = null;

            if (_content == null)
            {
                DebugLogs.D.LogWarning("content is null");
                InvokeErrorEvent();
                return;
            }

            var loader = _content as BundleLoader;
            if (loader == null)
            {
                DebugLogs.D.LogWarning("wrong parameter type: " + _content.GetType());
                InvokeErrorEvent();
                return;
            }

            if (loader.AssetBundle == null)
            {
                DebugLogs.D.LogWarning("content is null");
                InvokeErrorEvent();
                return;
            }

            StopEvent(EvtLoadingSender.LoadingEvent._032_content_loading);
            StartEvent(EvtLoadingSender.LoadingEvent._033_content_processing);
            var assetLoaded = false;
            try
            {
                var contentName = GetCurrentContentName();

                TextAsset textAsset = null;
                // The text asset inside the bundle has the same name that GetCurrentContentName
                // chose for the bundle.
                textAsset = loader.AssetBundle.Load(contentName, typeof(TextAsset)) as TextAsset;

                // Unloading with false releases the bundle but keeps the already loaded TextAsset
                // usable for parsing.
                loader.AssetBundle.Unload(false);

                // Set right after the unload so the finally block does not unload the bundle a
                // second time.
                assetLoaded = true;

                StopEvent(EvtLoadingSender.LoadingEvent._033_content_processing);
                // ParseContent runs inside the try, so an XML parsing exception lands in the catch
                // below and InvokeInitDoneEvent is not called.
                InvokeInitDoneEvent(ParseContent(textAsset));
            }
            catch (Exception e)
            {
                // On failure, the loader's error text, or failing that its data text, is logged
                // with the exception message as a custom user event. The dialog, whose OK button
                // reloads the app, appears only when the bundle itself is missing.
                string wwwError;
                var wwwText = ResourceHelper.GetWWWText(loader, out wwwError);
                var errorMess = wwwError ?? wwwText;
                UserEventLog.LogEvent(UserEventType.custom_evt, null,
                    "wrong content loading: " + e.Message, errorMess ?? string.Empty);
                if (loader.AssetBundle == null)
                {
                    Locator.DialogManager.ActionListener.ShowOkDialog(
                        "Connection error",
                        "The application cannot download data. It's probably due to your network security settings. Please contact the system administrator.",
                        "OK", _result => { Locator.Updater.ReloadApp("Content loading error"); });
                }
            }
            finally
            {
                if (!assetLoaded)
                {
                    loader.AssetBundle.Unload(false);
                }
                loader.Close();
            }
        }

        /// <summary>
        /// Reads the first Resources element of the XML text asset. Each child with attributes
        /// becomes one OneRes named by its "path" attribute or its element name, and that child's
        /// own nodes become the bundle's AssetInfo list. Only LoadOnStart entries are returned, but
        /// every entry feeds AssetsByBundle and the two name lists.
        /// </summary>
        private List<OneRes> ParseContent(TextAsset config)
        {
            DebugLogs.D.Log("ParseContent");
            StartEvent(EvtLoadingSender.LoadingEvent._040_content_parse);

            // Seeded from the tick count, so the low-variant choice below can differ between runs.
            var random = new System.Random(Environment.TickCount);

            var resources = new List<OneRes>();
            var doc = new XmlDocument();


            var pConfig = config;

            // A null asset returns an empty list without touching AssetsByBundle or the load
            // events.
            if (pConfig == null)
            {
                return new List<OneRes>();
            }

            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(pConfig.text);
            var stream = new MemoryStream(byteArray);
            doc.Load(stream);

            // resources temp variables
            OneRes res;
            List<AssetInfo> resList;
            // Only the first Resources element is read, and the loop below relies on one being
            // present.
            var xmlResourceNode = doc.GetElementsByTagName("Resources")[0];

            // Rebuilt on every parse, so lookups reflect only the latest content XML.
            AssetsByBundle = new Dictionary<string, List<AssetInfo>>();

            foreach (XmlNode xmlNode in xmlResourceNode)
            {
                if (xmlNode == null || xmlNode.Attributes == null)
                    continue;

                // parse resources
                res = new OneRes();

                var xmlAttribute = xmlNode.Attributes["path"];
                res.Name = xmlAttribute != null ? xmlAttribute.Value : xmlNode.Name;
                // Version 1 is the fallback when the manifest has no entry for the name.
                res.Version = 1;

                const string bundleExtension = ".unity3d";
                // On low devices, "X.unity3d" is swapped for "XLow.unity3d" when the manifest
                // lists that name, for the 80 random values from 20 to 99; the other 20 keep the
                // full bundle. The length check keeps Substring from failing on names no longer
                // than the extension.
                if (HardwareManager.Instance.IsLowDevice &&
                    res.Name.Length > bundleExtension.Length)
                {
                    var baseName = res.Name.Substring(0, res.Name.Length - bundleExtension.Length);
                    var lowName = baseName + "Low" + bundleExtension;
                    if (mAssetVersions.ContainsKey(lowName))
                    {
                        int rand100 = random.Next(100);
                        const int threshold = 20;
                        if (rand100 >= threshold)
                        {
                            res.Name = lowName;
                        }
                    }
                }

                // A missing version is only logged as a warning; the resource keeps version 1.
                if (!mAssetVersions.ContainsKey(res.Name))
                {
                    DebugLogs.D.LogWarning("Try to get content without version : " + res.Name);
                }
                else
                {
                    res.Version = mAssetVersions[res.Name].Key;
                }

                // Convert.ToBoolean accepts "true" or "false" in any letter case and throws on
                // other text.
                if (xmlNode.Attributes["LoadOnStart"] != null)
                {
                    res.LoadOnStart = Convert.ToBoolean(xmlNode.Attributes["LoadOnStart"].Value);
                    // The extra OnDone step requests "shop_icons" and ignores the result. It is
                    // attached whenever the attribute is present, even when its value is false.
                    if (res.Name.Contains("ShopIcons.unity3d"))
                    {
                        DebugLogs.D.Log("Force load shop atlas");
                        res.OnDone.Add(() =>
                        {
                            ResourceStorage.Instance.Get("shop_icons", _g => { });
                        });
                    }
                }

                if (xmlNode.Attributes["UnloadBundle"] != null)
                {
                    res.UnloadBundle = Convert.ToBoolean(xmlNode.Attributes["UnloadBundle"].Value);
                    if (res.UnloadBundle)
                    {
                        mUncachedBundles.Add(res.Name);
                    }
                }

                if (res.LoadOnStart)
                {
                    mUnloadable.Add(res.Name);
                }

                // Only the first entry for a bundle name records its assets; later entries with
                // the same name keep the earlier list. Low-variant entries are keyed by the
                // swapped name.
                if (!AssetsByBundle.ContainsKey(res.Name))
                {
                    resList = new List<AssetInfo>();
                    foreach (XmlNode node in xmlNode)
                    {
                        // Child nodes the parser cannot turn into an AssetInfo come back null and
                        // are skipped.
                        var item = LocalResourceLoader.ParseAssetInfoFromXml(node);
                        if (item != null)
                        {
                            resList.Add(item);
                        }
                    }

                    AssetsByBundle.Add(res.Name, resList);
                }

                if (res.LoadOnStart)
                {
                    resources.Add(res);
                }
            }

            StopEvent(EvtLoadingSender.LoadingEvent._040_content_parse);
            StartEvent(EvtLoadingSender.LoadingEvent._050_load_bundles);

            return resources;
        }

        /// <summary>
        /// Logs the start of a loading phase with state "000" and starts a timer under the event's
        /// name; StopEvent must use the same event to read that timer.
        /// </summary>
        private void StartEvent(EvtLoadingSender.LoadingEvent _event)
        {
            UserEventLog.LogEvent(UserEventType.loading_evt, null, _event.ToString(), "000", "0");

            TimeTracker.Instance.Start(_event.ToString());
        }

        /// <summary>
        /// Logs state "100" with the elapsed value that TimeTracker.End returns for the timer
        /// StartEvent began.
        /// </summary>
        private void StopEvent(EvtLoadingSender.LoadingEvent _event)
        {
            UserEventLog.LogEvent(UserEventType.loading_evt, null, _event.ToString(), "100", TimeTracker.Instance.End(_event.ToString()).ToString());
        }

        /// <summary>
        /// Picks the content bundle and asset name from the build type. The checks run in order:
        /// Web, then HD (iOSHD, iOS_INT_HD), then Android (Android, Android_INT), otherwise
        /// CONTENT_NAME.
        /// </summary>
        private string GetCurrentContentName()
        {
            bool isHdVariant = Config.Instance.BuildTypeId == Config.BuildType.iOSHD ||
                               Config.Instance.BuildTypeId == Config.BuildType.iOS_INT_HD;
            bool isAndroidVariant = Config.Instance.BuildTypeId == Config.BuildType.Android ||
                                    Config.Instance.BuildTypeId == Config.BuildType.Android_INT;
            bool isWebEdition = Config.Instance.BuildTypeId == Config.BuildType.Web;

            var contentName = isWebEdition ? CONTENT_WEB_NAME : isHdVariant ? CONTENT_HD_NAME : isAndroidVariant ? CONTENT_ANDROID_NAME : CONTENT_NAME;
            return contentName;
        }

        /// <summary>
        /// Same lookup as GetResourceVersion: -1 for names not in the manifest.
        /// </summary>
        public override int GetBundleVersionByName(string _name)
        {
            if (mAssetVersions.ContainsKey(_name))
            {
                return mAssetVersions[_name].Key;
            }

            return -1;
        }

        public override bool IsUnCached(string _name)
        {
            return mUncachedBundles.Contains(_name);
        }

        public override bool IsUnloadable(string _name)
        {
            return mUnloadable.Contains(_name);
        }

        /// <summary>
        /// Scans every asset of every bundle with an exact name comparison, so the cost grows with
        /// the total asset count.
        /// </summary>
        public override bool AssetExists(string _assetName)
        {
            return AssetsByBundle.Any(_pair => _pair.Value.Any(_info => _info.Name == _assetName));
        }

        /// <summary>
        /// Returns a read-only view of the stored list, or a new empty list for unknown bundles.
        /// </summary>
        public override IEnumerable<AssetInfo> GetResourcesNamesFromBundle(string _name)
        {
            if (AssetsByBundle.ContainsKey(_name))
            {
                return AssetsByBundle[_name].AsReadOnly();
            }

            return new List<AssetInfo>();
        }

        /// <summary>
        /// Returns an empty string for unknown bundles and for a stored CRC of "0". Parsing already
        /// maps "0" to empty, so normally the stored value comes back as is.
        /// </summary>
        public override string GetBundleCrc(string _bundleName)
        {
            if (!mAssetVersions.ContainsKey(_bundleName))
            {
                Debug.Log("no bundle name in AssetVersions for get crc : " + _bundleName);
                return string.Empty;
            }

            if (mAssetVersions[_bundleName].Data == "0")
                return string.Empty;

            return mAssetVersions[_bundleName].Data;
        }
    }
}
