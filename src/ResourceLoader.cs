using System;
using System.Collections.Generic;
using DLResources.Loading;
using Garsatia.Core.Config;
using Network.WebRequestBridge;
using UnityEngine;

/// <summary>
/// Makes the bundles of the manifest available to the resource storage. Local bundles (built-in
/// manifest, or every bundle when the config selects LOCAL) need no download; others are fetched
/// from the CDN as asset bundles.
/// </summary>
public class ResourceLoader : ServiceBase
{
	public event Action OnDone;

	public event Action OnFailed;

	private readonly Dictionary<string, int> _loadedVersions = new Dictionary<string, int>();
	private readonly Dictionary<string, AssetBundle> _loadedBundles = new Dictionary<string, AssetBundle>();
	private readonly Dictionary<string, List<Action>> _loading = new Dictionary<string, List<Action>>();
	private readonly Dictionary<string, BundleLoader> _loaders = new Dictionary<string, BundleLoader>();

	public override void OnContainerSet()
	{
		base.OnContainerSet();
		Locator.ResLoader = this;
	}

	private ResourceManagerBase Manager
	{
		get { return Use<ResourceManagerBase>(); }
	}

	/// <summary>
	/// Loads the bundle with the given name; onDone runs once it is available (at once when it
	/// already is). The progress callback may be null.
	/// </summary>
	public void LoadResource(string name, Action<float> onProgress, Action onDone)
	{
		if (_loadedVersions.ContainsKey(name))
		{
			if (onProgress != null) onProgress(1f);
			if (onDone != null) onDone();
			return;
		}

		List<Action> waiting;
		if (_loading.TryGetValue(name, out waiting))
		{
			waiting.Add(onDone);
			return;
		}

		bool local = Use<IConfig>().ResLoader == ResourceLoaderType.LOCAL || Manager.IsInternal(name) || !Manager.IsBundleExist(name);
		if (local)
		{
			_loadedVersions[name] = Manager.GetBundleVersionByName(name);
			DebugLogs.D.Log("Resources", "Local bundle ready: " + name);
			if (onProgress != null) onProgress(1f);
			if (onDone != null) onDone();
			CheckAllDone();
			return;
		}

		_loading[name] = new List<Action> { onDone };
		int version = Manager.GetBundleVersionByName(name);
		string crc = Manager.GetBundleCrc(name);
		string url = Use<IConfig>().CdnURL + name;
		float timeout = Use<IConfig>().BundleRequestTimeout;
		var factory = Use<IRequestFactory>();
		AWebRequest request = version == 0 ? factory.CreateBundleRequest(url, crc, timeout) : factory.CreateBundleRequest(url, version, crc, timeout);

		var loader = new BundleLoader();
		_loaders[name] = loader;
		loader.OnComplete += l => OnBundleLoaded(name, version, (BundleLoader)l);
		loader.OnError += l => OnBundleFailed(name, l);
		loader.Load(request, name);
	}

	private void OnBundleLoaded(string name, int version, BundleLoader loader)
	{
		_loaders.Remove(name);
		_loadedVersions[name] = version;
		if (loader.AssetBundle != null)
		{
			_loadedBundles[name] = loader.AssetBundle;
		}
		List<Action> waiting;
		if (_loading.TryGetValue(name, out waiting))
		{
			_loading.Remove(name);
			foreach (var action in waiting)
			{
				if (action != null) action();
			}
		}
		CheckAllDone();
	}

	private void OnBundleFailed(string name, RequestLoader loader)
	{
		DebugLogs.D.LogError("Resources", "Bundle loading failed: " + name + " " + loader.ErrorMessage);
		_loaders.Remove(name);
		_loading.Remove(name);
		loader.Close();
		if (OnFailed != null)
		{
			OnFailed();
		}
	}

	private void CheckAllDone()
	{
		if (_loading.Count == 0 && OnDone != null)
		{
			OnDone();
		}
	}

	/// <summary>
	/// Version of the loaded bundle that holds the resource; 0 when it is not loaded.
	/// </summary>
	public int GetResVersion(string resourceName)
	{
		string bundleName = Manager.GetBundleName(resourceName);
		int version;
		if (bundleName != null && _loadedVersions.TryGetValue(bundleName, out version))
		{
			return version;
		}
		return 0;
	}

	/// <summary>
	/// The downloaded asset bundle that holds the resource, or null.
	/// </summary>
	public AssetBundle GetBundleOfResource(string resourceName)
	{
		string bundleName = Manager.GetBundleName(resourceName);
		AssetBundle bundle;
		return bundleName != null && _loadedBundles.TryGetValue(bundleName, out bundle) ? bundle : null;
	}

	public void RemoveAllListeners()
	{
		OnDone = null;
		OnFailed = null;
	}

	/// <summary>
	/// Stops running downloads and forgets every loaded bundle.
	/// </summary>
	public void Uninit()
	{
		foreach (var loader in _loaders.Values)
		{
			loader.Close();
		}
		_loaders.Clear();
		_loading.Clear();
		foreach (var bundle in _loadedBundles.Values)
		{
			if (bundle != null) bundle.Unload(false);
		}
		_loadedBundles.Clear();
		_loadedVersions.Clear();
	}

	protected override void OnDispose()
	{
		Uninit();
		base.OnDispose();
	}
}
