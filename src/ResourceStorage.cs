using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DLResources;
using DLResources.Loading;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Finds assets by name: first those already held, then the local file that the manifest names
/// (Assets/Bundles/...), then a downloaded bundle, then Resources. Text files become TextAssets;
/// anything no file holds comes from Resources.Load (the engine gives a blank prefab for those).
/// </summary>
public class ResourceStorage : ServiceBase, IResourceStorage
{
	private const string LocalBundlesFolder = "Assets/Bundles";

	public static ResourceStorage Instance { get; private set; }

	private readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();

	public override void OnContainerSet()
	{
		base.OnContainerSet();
		Instance = this;
	}

	public int GetResourceVersion(string resName)
	{
		return Use<ResourceLoader>().GetResVersion(resName);
	}

	public bool AssetExists(string assetName)
	{
		return _resources.ContainsKey(assetName) || Use<ResourceManagerBase>().AssetExists(assetName) || FindLocalFile(assetName) != null;
	}

	public void AddResources(string name, Object resources)
	{
		if (!_resources.ContainsKey(name))
		{
			_resources[name] = resources;
		}
	}

	public int ClearResources(IEnumerable<AssetInfo> resources)
	{
		int count = 0;
		foreach (var info in resources)
		{
			if (_resources.Remove(info.Name))
			{
				count++;
			}
		}
		return count;
	}

	public T Get<T>(string name) where T : Object
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}

		Object held;
		if (_resources.TryGetValue(name, out held) && held != null && held is T)
		{
			return (T)held;
		}

		T result = LoadFromLocalFile<T>(name) ?? LoadFromBundle<T>(name) ?? Resources.Load<T>(name);
		if (result == null)
		{
			DebugLogs.D.LogWarning("Resources", "Resource not found: " + name);
			return null;
		}

		_resources[name] = result;
		return result;
	}

	public T FixLocalShaders<T>(T source) where T : class
	{
		return source;
	}

	public void ClearAllLoadedResourcesActions()
	{
	}

	public void Get<T>(string name, Object owner, Action<T> callback, bool log = false, bool hasOwner = true) where T : Object
	{
		if (log)
		{
			DebugLogs.D.Log("Resources", "Get resource: " + name);
		}
		T result = Get<T>(name);
		if (callback == null)
		{
			return;
		}
		// As with a load finished in a later frame, a failing callback is logged and does not
		// reach the caller.
		try
		{
			callback(result);
		}
		catch (Exception e)
		{
			DebugLogs.D.LogException("Resources", e);
		}
	}

	public void GetUnsafe<T>(string name, Action<T> callback) where T : Object
	{
		Get(name, null, callback, false, false);
	}

	public void RemoveCallBacks(string name, Object owner)
	{
		// Callbacks run as soon as the asset is found, so none is ever pending.
	}

	public string GetScriptAsset(string scriptName)
	{
		var asset = Get<TextAsset>(scriptName);
		return asset == null ? null : asset.text;
	}

	public void Unload(string name)
	{
		_resources.Remove(name);
	}

	public void ReleaseResourceByKey(string key, bool forceRelease = false)
	{
		if (forceRelease)
		{
			_resources.Remove(key);
		}
	}

	public void ClearUnused()
	{
		foreach (var key in _resources.Where(p => p.Value == null).Select(p => p.Key).ToList())
		{
			_resources.Remove(key);
		}
	}

	public bool IsUsedAssets(IEnumerable<AssetInfo> resources)
	{
		return resources.Any(r => _resources.ContainsKey(r.Name));
	}

	public void ClearCounters()
	{
	}

	public void Uninit()
	{
		_resources.Clear();
	}

	public T Instantiate<T>(string name) where T : Component
	{
		var prefab = Get<GameObject>(name);
		if (prefab == null)
		{
			return null;
		}
		var instance = Object.Instantiate(prefab);
		instance.name = prefab.name;
		var component = instance.GetComponent<T>();
		return component != null ? component : instance.AddComponent<T>();
	}

	protected override void OnDispose()
	{
		Uninit();
		if (Instance == this)
		{
			Instance = null;
		}
		base.OnDispose();
	}

	private T LoadFromLocalFile<T>(string name) where T : Object
	{
		if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
		{
			return null;
		}
		string path = FindLocalFile(name);
		if (path == null)
		{
			return null;
		}
		var asset = new TextAsset(File.ReadAllText(path));
		asset.name = name;
		return asset as T;
	}

	private T LoadFromBundle<T>(string name) where T : Object
	{
		var bundle = Use<ResourceLoader>().GetBundleOfResource(name);
		return bundle == null ? null : bundle.Load(name) as T;
	}

	/// <summary>
	/// The file that the manifest names for the asset, else Assets/Bundles/name.* ; paths are
	/// relative to the project folder that holds Assets.
	/// </summary>
	private string FindLocalFile(string name)
	{
		string root = Path.GetDirectoryName(Application.dataPath);
		string localPath = Use<ResourceManagerBase>().GetLocalAssetPath(name);
		if (!string.IsNullOrEmpty(localPath))
		{
			string full = Path.Combine(root, localPath);
			if (File.Exists(full))
			{
				return full;
			}
		}
		string folder = Path.Combine(root, LocalBundlesFolder);
		// Only plain asset names are looked for there; a path names a Resources asset.
		if (!Directory.Exists(folder) || name.IndexOfAny(new[] { '/', '\\', '*', '?' }) >= 0)
		{
			return null;
		}
		return Directory.GetFiles(folder, name + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
	}
}
