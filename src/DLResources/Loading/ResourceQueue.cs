/*
 * Runs bundle downloads and keeps one entry for each load in flight. StartLoadingBundle builds a
 * URL through the subclass, adds an entry, and creates a BundleLoader. Loader callbacks find their
 * entry by comparing loader references. A success removes the entry and raises the loaded
 * handlers. A timeout removes the entry and raises the failed handlers. Any other failure
 * schedules a delayed retry, and Update must be called every frame to fire retries once their wait
 * time has passed.
 */
namespace DLResources.Loading
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public abstract class ResourceQueue : AResourceQueue
    {
        /// <summary>
        /// Retry wait times in seconds; the array length also sets the maximum number of failures.
        /// </summary>
        private readonly float[] _retryPauses = { 1.0f, 2.0f, 4.0f, 8.0f, 16.0f, 32.0f };
        /// <summary>
        /// Equals the number of pauses, so the sixth failure ends the retries.
        /// </summary>
        private readonly int _maxFails;

        private readonly int _queueSize;
        private readonly List<ResToLoad> _current = new List<ResToLoad>();
        protected readonly IServiceContainer _container;

        protected ResourceQueue(int queueSize, IServiceContainer container)
        {
            _queueSize = queueSize;
            _container = container;
            _maxFails = _retryPauses.Length;
        }

        public override int Count
        {
            get
            {
                return _current == null ? 0 : _current.Count;
            }
        }

        /// <summary>
        /// Room left in the queue. For example, a size of 4 with 3 loads in flight gives 1.
        /// </summary>
        public override int FreeSpace
        {
            get
            {
                return _queueSize - Count;
            }
        }

        /// <summary>
        /// Returns false without adding an entry when the subclass gives no URL; the URL is logged
        /// before this check. The crc is passed on to the request factory.
        /// </summary>
        public override bool StartLoadingBundle(OneRes resource, string crc = "")
        {
            string url = GetBundleLoadUrl(resource.Name, resource.Version);
            DebugLogs.D.Log("Resources", url + " start loading");

            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            _current.Add(new ResToLoad(resource));
            CreateLoadingRequest(resource, url, resource.Version, crc);
            return true;
        }

        /// <summary>
        /// Version 0 uses the factory overload without a version, and any other value uses the
        /// versioned one. Each call replaces Resource.ResBundle with a new loader. Because
        /// callbacks match entries by comparing against ResBundle, only the newest loader is
        /// recognised; a replaced loader lands in the not-found branches and is closed there.
        /// </summary>
        private void CreateLoadingRequest(OneRes resource, string url, int version, string crc)
        {
            float timeout = _container.Use<IConfig>().BundleRequestTimeout;
            Network.WebRequestBridge.AWebRequest request;
            if (version == 0)
            {
                request =_container.Use<Network.WebRequestBridge.IRequestFactory>().CreateBundleRequest(url, crc, timeout);
            }
            else
            {
                request = _container.Use<Network.WebRequestBridge.IRequestFactory>().CreateBundleRequest(url, version, crc, timeout);
            }
            DebugLogs.D.Log("Resources", "WEB: " + url);

            resource.ResBundle = new BundleLoader();
            resource.ResBundle.Load(request, resource.Name);
            resource.ResBundle.OnComplete += ResBundleOnComplete;
            resource.ResBundle.OnError += LoadingFailed;
        }

        /// <summary>
        /// FailsCount has already been incremented, so the first failure waits _retryPauses[1] = 2
        /// s and the fifth waits 32 s.
        /// </summary>
        private void RetryLoad(ResToLoad current)
        {
            current.WaitingForRetry = true;
            current.WaitTime = Time.time + _retryPauses[current.FailsCount];
        }

        /// <summary>
        /// Called from Update for entries waiting on a retry. Once Time.time reaches WaitTime, it
        /// starts a new request of the chosen reload type.
        /// </summary>
        private void CheckRetryTime(ResToLoad current)
        {
            if (current == null)
            {
                return;
            }

            if (Time.time >= current.WaitTime)
            {
                // The old loader is saved before the reload replaces ResBundle, so it can be
                // closed after the new request exists. Its URL is read by the reload methods
                // before it is closed.
                BundleLoader resBundle = current.Resource.ResBundle;
                switch (current.ReloadType)
                {
                    case ReloadType.Cached:
                        ReloadWithCache(current);
                        break;
                    case ReloadType.CachedAfterCleanCahe:
                        CleanCaheAndReload(current);
                        break;
                    case ReloadType.NonCached:
                        ReloadWithoutCahe(current);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                resBundle.Close();
                current.WaitingForRetry = false;
            }
        }

        /// <summary>
        /// Asks again for the same URL and version with no CRC.
        /// </summary>
        private void ReloadWithCache(ResToLoad current)
        {
            string retryUrl = SetRetryParam(current.Resource.ResBundle.AWebRequest.Url, current.FailsCount);
            CreateLoadingRequest(current.Resource, retryUrl, current.Resource.Version, string.Empty);
        }

        /// <summary>
        /// Passing -1 takes the versioned factory overload with version -1 and the resource's own
        /// CRC.
        /// </summary>
        private void ReloadWithoutCahe(ResToLoad current)
        {
            CreateLoadingRequest(current.Resource, current.Resource.ResBundle.AWebRequest.Url, -1, current.Resource.Crc);
        }

        /// <summary>
        /// Clears Unity's bundle cache and the device cache, then retries through the cache.
        /// ReloadType is set back to Cached for this entry.
        /// </summary>
        private void CleanCaheAndReload(ResToLoad current)
        {
            DebugLogs.D.Log("Resources", "Cleaning cache due to broken bundle error");
            Caching.CleanCache();
            _container.Use<IDeviceBridge>().ClearDeviceCache();
            current.ReloadType = ReloadType.Cached;
            string retryUrl = SetRetryParam(current.Resource.ResBundle.AWebRequest.Url, current.FailsCount);
            CreateLoadingRequest(current.Resource, retryUrl, current.Resource.Version, string.Empty);
        }

        /// <summary>
        /// Returns url as passed, so retries request the same address.
        /// </summary>
        private string SetRetryParam(string url, int retryNumber)
        {
            return url;
        }

        /// <summary>
        /// A completion from a loader with no matching entry is closed and ignored. Otherwise the
        /// entry is removed first. The loader is closed only when nobody listens for loaded
        /// resources, and it stays on Resource.ResBundle for those handlers.
        /// </summary>
        private void ResBundleOnComplete(RequestLoader requestLoader)
        {
            ResToLoad current = _current.Find(load => load.Resource.ResBundle == requestLoader);
            if (current == null)
            {
                requestLoader.Close();
                return;
            }

            DebugLogs.D.Log("Resources", "Bundle loaded: " + current.Resource.Name + " ver " + current.Resource.Version);
                _current.Remove(current);

            if (!OnLoadedIsNull)
            {
                InvokeOnLoaded(current.Resource);
            }
            else
            {
                requestLoader.Close();
            }
        }

        private void LoadingFailed(RequestLoader current)
        {
            if (current == null)
            {
                //Callbacks has been broken
                return;
            }

            ResToLoad res = _current.Find(load => load.Resource.ResBundle == current);
            if (res == null)
            {
                current.Close();
                return;
            }

            // Timeouts are not retried. The entry is dropped and the failed handlers are raised at
            // once. With no failed handler set, nothing changes.
            if (current.AWebRequest.ErrorCode == LoaderErrorCode.TIMEOUT)
            {
                if (OnFailedIsNull)
                {
                    return;
                }

                DebugLogs.D.LogError(
                    "Resources",
                    string.Format("Timeout error ({0} of {1}) '{2}'" + current.ErrorCode + " " + current.ErrorMessage, res.FailsCount, _maxFails, res.Resource.ResBundle));

                _current.Remove(res);
                InvokeOnFailed();
            }

            else
            {
                // Example: the sixth non-timeout failure makes FailsCount 6, which is equal to
                // _maxFails, so the load ends in AfterLastRetry.
                res.FailsCount++;
                if (res.FailsCount >= _maxFails)
                {
                    AfterLastRetry(current, res);
                }
                else
                {
                    DefineRetryType(current, res);
                }
            }
        }

        /// <summary>
        /// Stores on the entry how the next attempt should load, then schedules the attempt.
        /// CheckRetryTime reads that type when the pause has passed.
        /// </summary>
        private void DefineRetryType(RequestLoader current, ResToLoad res)
        {
            DebugLogs.D.LogWarning(
                "Request",
                string.Format(
                    "Retrying ({0} of {1}) retry delay = {2} '{3}'", res.FailsCount, _maxFails, _retryPauses[res.FailsCount - 1], res.Resource.ResBundle));

            // Data-corruption errors clean the cache and retry through it; empty or unspecified
            // results retry through the cache; all other errors retry without it.
            switch (current.AWebRequest.ErrorCode)
            {
                case LoaderErrorCode.CRC_MISMATCH:
                case LoaderErrorCode.INVALID_BUNDLE:
                    res.ReloadType = ReloadType.CachedAfterCleanCahe;
                    break;
                case LoaderErrorCode.NULL_BUNDLE:
                case LoaderErrorCode.UNSPECIFIED:
                    res.ReloadType = ReloadType.Cached;
                    break;
                default:
                    res.ReloadType = ReloadType.NonCached;
                    break;
            }

            RetryLoad(res);
        }

        /// <summary>
        /// With a failed handler set, it logs the last error, removes the entry and raises the
        /// handler. With none set, it returns without changing anything.
        /// </summary>
        private void AfterLastRetry(RequestLoader current, ResToLoad res)
        {
            if (OnFailedIsNull)
            {
                return;
            }

            DebugLogs.D.LogError(
                "Resources", string.Format("Retrying ({0} of {1}) '{2}' last error " + current.ErrorCode + " " + current.ErrorMessage, res.FailsCount, _maxFails, res.Resource.ResBundle));

            _current.Remove(res);
            InvokeOnFailed();
        }

        protected abstract string GetBundleLoadUrl(string name, int version);

        /// <summary>
        /// Attaches onDone to the first in-flight load with this bundle name, and adds resName to
        /// its list unless it is empty or already there. Returns false when no such load exists,
        /// and then nothing is attached.
        /// </summary>
        public override bool AddListener(string name, string resName, Action onDone)
        {
            foreach (ResToLoad current in _current)
            {
                if (current == null || current.Resource.Name != name)
                {
                    continue;
                }

                current.Resource.OnDone.Add(onDone);

                if (!string.IsNullOrEmpty(resName) && !current.Resource.ResToLoad.Contains(resName))
                {
                    current.Resource.ResToLoad.Add(resName);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only entries waiting on a retry are checked; loads that are in progress need nothing per
        /// frame.
        /// </summary>
        public override void Update()
        {
            foreach (ResToLoad current in _current.Where(current => current != null && current.WaitingForRetry))
            {
                CheckRetryTime(current);
            }
        }

        /// <summary>
        /// Unloads each bundle already received together with its loaded objects, disposes each
        /// request and clears the done callbacks. Clearing the callbacks means none of them fire
        /// after uninit.
        /// </summary>
        public override void Uninit()
        {
            foreach (ResToLoad load in _current.Where(a => a != null))
            {
                if (load.Resource.ResBundle != null)
                {
                    DebugLogs.D.Log("Resources", "Uninited current www loading: " + load.Resource.ResBundle);
                    if (load.Resource.ResBundle.AssetBundle != null)
                    {
                        load.Resource.ResBundle.AssetBundle.Unload(true);
                    }
                    load.Resource.ResBundle.AWebRequest.Dispose();
                    load.Resource.ResBundle = null;
                }

                if (load.Resource.OnDone != null)
                {
                    load.Resource.OnDone.Clear();
                }
            }
            _current.Clear();
        }

        /// <summary>
        /// Retry state for one in-flight resource: its failure count, the time of its next attempt
        /// and how that attempt should load.
        /// </summary>
        private class ResToLoad
        {
            public ResToLoad(OneRes toLoad)
            {
                Resource = toLoad;
            }

            public OneRes Resource { get; private set; }

            public int FailsCount { get; set; }
            public bool WaitingForRetry { get; set; }
            public float WaitTime { get; set; }

            public ReloadType ReloadType { get; set; }
        }
    }
}
