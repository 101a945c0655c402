/*
 * Base service for resource managers. Subclasses fill two maps: one from bundle name to the assets
 * it holds, and one from bundle name to a version number and CRC text. This class answers lookups
 * against those maps, reads a manifest of built-in bundles from Unity's Resources folder, and
 * picks a content folder name from the build config. Init and UnInit are left to subclasses, which
 * report the outcome through InvokeInitDoneEvent or InvokeErrorEvent.
 */
using UnityEngine;
using BuildType = Garsatia.Core.Config.BuildType;
using RunPlatform = Garsatia.Core.Config.RunPlatform;

namespace DLResources.Loading
{
    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Utils;

    public abstract class ResourceManager : ServiceBase
    {
        /// <summary>
        /// Folder names for platform content; GetCurrentContentName returns exactly one of these
        /// four.
        /// </summary>
        protected const string CONTENT_NAME = "content";
        protected const string CONTENT_HD_NAME = "contentHD";
        protected const string CONTENT_ANDROID_NAME = "contentAndroid";
        protected const string CONTENT_WEB_NAME = "contentWeb";

        /// <summary>
        /// Both events are cleared right after they are raised, so each subscription fires at most
        /// once and must be added again for a later init.
        /// </summary>
        public event Action<List<OneRes>> OnInitDone;
        public event Action OnError;

        /// <summary>
        /// Bundle name to resource file name
        /// </summary>
        protected Dictionary<string, List<AssetInfo>> _resInBundles = new Dictionary<string, List<AssetInfo>>();

        /// <summary>
        /// Name to manifest version
        /// </summary>
        protected Dictionary<string, Pair<int, string>> _assetVersions = new Dictionary<string, Pair<int, string>>();
        /// <summary>
        /// Stays null until TryLoadInternalResourceManifest parses the manifest; while it is null,
        /// GetInternalBundleVersion returns null for every name.
        /// </summary>
        protected InnerResourceConfig _internalConfig;

        public abstract void Init();
        public abstract void UnInit();

        /// <summary>
        /// Raises the handlers and then drops them all, so a second call does nothing unless new
        /// handlers were added in between.
        /// </summary>
        protected void InvokeInitDoneEvent(List<OneRes> resources)
        {
            if (OnInitDone != null)
            {
                OnInitDone(resources);
            }
            OnInitDone = null;
        }

        protected void InvokeErrorEvent()
        {
            if (OnError != null)
            {
                OnError();
            }
            OnError = null;
        }

        /// <summary>
        /// An unknown bundle name gives a new empty list. A known one gives a read-only wrapper
        /// over the stored list, so later changes to that list show through it.
        /// </summary>
        public IEnumerable<AssetInfo> GetResourcesNamesFromBundle(string name)
        {
            if (_resInBundles.ContainsKey(name))
            {
                return _resInBundles[name].AsReadOnly();
            }
            return new List<AssetInfo>();
        }

        /// <summary>
        /// Reads RawData while a temporary Unity log callback is installed. The callback sets the
        /// error when any logged message contains "WWWCached". An exception is reported as "Type:
        /// message". Data stays null when RawData is null or empty, so callers must check both
        /// outputs.
        /// </summary>
        public string GetWWWText(RequestLoader _wwwInstance, out string _errorMessage)
        {
            string data = null;
            string error = null;
            try
            {
                Application.RegisterLogCallback((_msg, _trace, _type) =>
                {
                    if (!string.IsNullOrEmpty(_msg) && _msg.Contains("WWWCached"))
                    {
                        error = "WWWCached data error";
                    }
                });

                if (!string.IsNullOrEmpty(_wwwInstance.RawData))
                {
                    data = _wwwInstance.RawData;
                }
            }
            catch (Exception e)
            {
                // A message already set by the log callback takes priority over the exception
                // text.
                if (error == null)
                {
                    error = e.GetType() + ": " + e.Message;
                }
            }
            finally
            {
                // Runs in finally, so ISceneUpdater's handler is registered again even when
                // reading the data throws.
                Use<ISceneUpdater>().RegisterLogHandler();
            }

            _errorMessage = error;
            return data;
        }

        /// <summary>
        /// Returns the version stored as Key, or 0 for a bundle that is not in the map.
        /// </summary>
        public int GetBundleVersionByName(string name)
        {
            if (_assetVersions.ContainsKey(name))
            {
                return _assetVersions[name].Key;
            }
            return 0;
        }

        /// <summary>
        /// A missing bundle and a stored CRC of "0" both return an empty string; any other stored
        /// value, such as "12345", is returned as is.
        /// </summary>
        public string GetBundleCrc(string bundleName)
        {
            if (!_assetVersions.ContainsKey(bundleName))
            {
                return string.Empty;
            }
            else if (_assetVersions[bundleName].Data == "0")
            {
                return string.Empty;
            }

            return _assetVersions[bundleName].Data;

        }

        /// <summary>
        /// Scans every asset of every bundle, so the cost grows with the total asset count.
        /// </summary>
        public bool AssetExists(string assetName)
        {
            return _resInBundles.Any(_pair => _pair.Value.Any(_info => _info.Name == assetName));
        }

        public bool IsBundleExist(string bundleName)
        {
            return _assetVersions.ContainsKey(bundleName);
        }

        [UsedImplicitly]
        public abstract bool IsUnCached(string name);

        [UsedImplicitly]
        public abstract bool IsUnloadable(string name);

        /// <summary>
        /// Loads the text asset "Bundles/Resources" and parses it as JSON into _internalConfig. A
        /// missing file or a parse failure is only logged, and _internalConfig keeps its earlier
        /// value. Empty text is skipped without any log entry.
        /// </summary>
        protected void TryLoadInternalResourceManifest()
        {
            string resName = "Bundles/Resources";
            var resConfigFile = Resources.Load<TextAsset>(resName);
            if (resConfigFile != null)
            {
                var data = resConfigFile.text;
                if (!string.IsNullOrEmpty(data))
                {
                    try
                    {
                        _internalConfig = JsonUtils.Deserialize<InnerResourceConfig>(data);
                    }
                    catch (Exception)
                    {
                        DebugLogs.D.Log("Resources", "Inner manifest load error!");
                    }
                }
            }
            else
            {
                DebugLogs.D.Log("Resources", "Не удалось найти файл манифест по вшитым ресурсам");
            }
        }

        /// <summary>
        /// Removes every ".unity3d" from the name before the lookup, so "ui.unity3d" is looked up
        /// as "ui". Returns null when there is no manifest or the name is not in it.
        /// </summary>
        public int? GetInternalBundleVersion(string bundleName)
        {
            bundleName = bundleName.Replace(".unity3d", string.Empty);
            if (_internalConfig != null && _internalConfig.Bundles.ContainsKey(bundleName))
            {
                return _internalConfig.Bundles[bundleName];
            }
            return null;
        }

        /// <summary>
        /// Returns the first bundle, in dictionary enumeration order, that lists an asset with
        /// exactly this name. If no bundle has it, a warning is logged and null is returned.
        /// </summary>
        public string GetBundleName(string prefabName)
        {
            foreach (var pair in _resInBundles)
            {
                foreach (var assetInfoStruct in pair.Value)
                {
                    if (assetInfoStruct.Name == prefabName)
                    {
                        return pair.Key;
                    }
                }
            }
            DebugLogs.D.LogWarning("Common", "Asset not found in bundles: " + prefabName);
            return null;
        }

        /// <summary>
        /// The result includes the asset itself along with every other asset in its bundle. The
        /// result is empty when the asset is in no bundle.
        /// </summary>
        public IEnumerable<AssetInfo> GetNeighbourAssets(string assetName)
        {
            string bundleName = GetBundleName(assetName);

            if (string.IsNullOrEmpty(bundleName) || !_resInBundles.ContainsKey(bundleName))
            {
                return new List<AssetInfo>();
            }

            return _resInBundles[bundleName].AsReadOnly();
        }

        /// <summary>
        /// Web is checked first, then the iOS HD types, then Android. For example, an Amazon
        /// platform run with a Web build type gets contentWeb, and any other unlisted build gets
        /// content.
        /// </summary>
        protected string GetCurrentContentName()
        {
            bool isIos = (Use<IConfig>().BuildTypeId == BuildType.iOSHD || Use<IConfig>().BuildTypeId == BuildType.iOS_INT_HD);
            bool isAndroid = (Use<IConfig>().BuildTypeId == BuildType.Android || Use<IConfig>().BuildTypeId == BuildType.Android_INT || Use<IConfig>().PlatformId == RunPlatform.Amazon);
            bool isWeb = Use<IConfig>().BuildTypeId == BuildType.Web;
            if (isWeb)
                return CONTENT_WEB_NAME;
            return isIos ? CONTENT_HD_NAME : (isAndroid ? CONTENT_ANDROID_NAME : CONTENT_NAME);
        }
    }

    public class InnerResourceConfig
    {
        public string ClientVersion { get; set; }
        public string BuildType { get; set; }
        public string UnityVersion { get; set; }
        public Dictionary<string, int> Bundles { get; set; }
    }
}
