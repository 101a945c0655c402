/*
 * Keeps the bundle list by name and answers lookups on it: which bundles load at a scene's start,
 * which bundle holds an asset, and a bundle's version, CRC and local state. AddBundles may be
 * called more than once. Each call replaces entries of the same name, so the order of calls
 * decides whether built-in or server data wins.
 */
using System.Collections.Generic;
using System.Linq;
using DLResources;

/// <summary>
/// The bundle manifest: bundles by name with the assets they hold. Bundles of the built-in
/// manifest are local, their assets read from Assets/Bundles; server bundles replace them by name.
/// </summary>
public class Manifest
{
	private readonly Dictionary<string, Bundle> _bundles = new Dictionary<string, Bundle>();

	public void AddBundles(Dictionary<string, Bundle> bundles, bool fromServer)
	{
		if (bundles == null)
			return;

		foreach (var pair in bundles)
		{
			var bundle = pair.Value;
			if (bundle == null)
				continue;

			if (!fromServer)
			{
				// Built-in bundles are rebuilt as new Bundle objects with the true argument,
				// copying version, CRC and size, so the stored object is never the caller's.
				bundle = new Bundle(pair.Value.Resources, pair.Value.Options, true)
				{
					Version = pair.Value.Version,
					CRC = pair.Value.CRC,
					Size = pair.Value.Size
				};
			}
			// The dictionary key becomes the bundle's Name, and a later entry with the same key
			// replaces the earlier one.
			bundle.Name = pair.Key;
			_bundles[pair.Key] = bundle;
		}
	}

	public List<string> GetLoadList(GameScene scene)
	{
		return _bundles.Values.Where(b => b.LoadOnStart(scene)).Select(b => b.Name).ToList();
	}

	public IEnumerable<AssetInfo> GetResourceNamesFromBandle(string name)
	{
		var bundle = GetBundle(name);
		return bundle == null ? new List<AssetInfo>() : bundle.Assets.AsReadOnly().AsEnumerable();
	}

	public int GetBundleVersionByName(string name)
	{
		var bundle = GetBundle(name);
		return bundle == null ? 0 : bundle.Version;
	}

	public string GetBundleCRCByName(string name)
	{
		var bundle = GetBundle(name);
		// A CRC of "0", a null CRC and an unknown bundle all give the empty string.
		return bundle == null || bundle.CRC == "0" ? string.Empty : (bundle.CRC ?? string.Empty);
	}

	public bool AssetExist(string assetName)
	{
		return FindAsset(assetName) != null;
	}

	public bool IsBundleExist(string bundleName)
	{
		return GetBundle(bundleName) != null;
	}

	public bool IsInternal(string bundleName)
	{
		var bundle = GetBundle(bundleName);
		// Internal if the bundle is flagged so or any of its assets has a local path.
		return bundle != null && (bundle.IsInternal || bundle.Assets.Any(a => !string.IsNullOrEmpty(a.LocalPath)));
	}

	public string GetLocalAssetPath(string assetName)
	{
		var asset = FindAsset(assetName);
		return asset == null ? null : asset.LocalPath;
	}

	public string GetBundleByResName(string resName)
	{
		var asset = FindAsset(resName);
		return asset == null ? null : asset.Bundle.Name;
	}

	public IEnumerable<AssetInfo> GetNeighbourAssets(string assetName)
	{
		var asset = FindAsset(assetName);
		return asset == null ? new List<AssetInfo>() : asset.Bundle.Assets.AsReadOnly().AsEnumerable();
	}

	public bool NeedUnloadImmediatly(string bundleName)
	{
		var bundle = GetBundle(bundleName);
		return bundle != null && bundle.NeedUnloadImmediately;
	}

	public bool IsAnyLoadOnStart(string bundleName)
	{
		var bundle = GetBundle(bundleName);
		// Only the Main and Battle scenes are checked.
		return bundle != null && (bundle.LoadOnStart(GameScene.Main) || bundle.LoadOnStart(GameScene.Battle));
	}

	/// <summary>
	/// Names are matched with or without the ".unity3d" extension.
	/// </summary>
	private Bundle GetBundle(string name)
	{
		if (string.IsNullOrEmpty(name))
			return null;
		Bundle bundle;
		// Tries the name as given, then with ".unity3d" removed, so "ui.unity3d" finds a bundle
		// stored as "ui".
		if (_bundles.TryGetValue(name, out bundle) || _bundles.TryGetValue(name.Replace(".unity3d", string.Empty), out bundle))
			return bundle;
		return null;
	}

	/// <summary>
	/// OrderBy puts bundles with no local asset path first, since false sorts before true and the
	/// sort is stable. The first asset with the exact name wins, so a name found in two bundles of
	/// the same kind resolves to the earlier one.
	/// </summary>
	private AssetInfo FindAsset(string assetName)
	{
		// A server bundle wins over a local one holding the same asset.
		return _bundles.Values.OrderBy(b => b.Assets.Any(a => !string.IsNullOrEmpty(a.LocalPath)))
			.SelectMany(b => b.Assets)
			.FirstOrDefault(a => a.Name == assetName);
	}
}
