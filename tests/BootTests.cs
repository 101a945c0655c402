/*
 * These tests read the real project files under Resources.ProjectRoot and change
 * PlayerPreferences, which is global. Where a test changes it, it saves the old value and restores
 * it in finally. The Engine collection stops xUnit from running these tests in parallel with
 * others in that collection, and that matters because the engine steps and the preferences are
 * shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DLResources;
using UnityEngine;
using Xunit;

/// <summary>
/// Start-up pieces: the built-in bundle manifest and the data files it names, the typed player
/// preferences and the coroutine dispatcher.
/// </summary>
[Collection("Engine")]
public class BootTests
{
	/// <summary>
	/// Manifest paths are relative to the project, such as "Assets/Bundles/…", so they are joined
	/// to the root before the disk is checked.
	/// </summary>
	private static string ProjectFile(string relativePath)
	{
		return Path.Combine(Resources.ProjectRoot, relativePath);
	}

	private static Manifest LoadBuiltInManifest()
	{
		// The manifest TextAsset holds a JSON object that maps bundle names to Bundle entries.
		var text = Resources.Load<TextAsset>("Bundles/Resources");
		Assert.NotNull(text);
		var manifest = new Manifest();
		// The false flag adds the bundles as built-in ones; server data below is added with true.
		manifest.AddBundles(Utils.JsonUtils.Deserialize<Dictionary<string, Bundle>>(text.text), false);
		return manifest;
	}

	[Fact]
	public void BuiltInManifestNamesLocalFilesLoadedOnStart()
	{
		var manifest = LoadBuiltInManifest();

		Assert.Contains("content", manifest.GetLoadList(GameScene.Main));
		Assert.True(manifest.IsInternal("content"));
		// Every listed asset must lie in the content bundle and have an existing local file under
		// Assets/Bundles/.
		foreach (var asset in new[] { "key_map", "languagesInt", "languagesRu", "common_en", "defs" })
		{
			string path = manifest.GetLocalAssetPath(asset);
			Assert.StartsWith("Assets/Bundles/", path);
			Assert.True(File.Exists(ProjectFile(path)), path);
			Assert.Equal("content", manifest.GetBundleByResName(asset));
		}
		// A name the built-in manifest doesn't list has no local path: null, not an empty string.
		Assert.Null(manifest.GetLocalAssetPath("serverContext"));
	}

	[Fact]
	public void ServerBundlesReplaceLocalOnes()
	{
		var manifest = LoadBuiltInManifest();
		var server = Utils.JsonUtils.Deserialize<Dictionary<string, Bundle>>(
			"{\"content\":{\"ver\":7,\"crc\":\"0\",\"size\":1,\"resources\":[\"defs\"],\"options\":[\"LoadOnStartBattleScene\"]}}");
		manifest.AddBundles(server, true);

		// The version lookup is asked with the ".unity3d" suffix and still finds content.
		Assert.Equal(7, manifest.GetBundleVersionByName("content.unity3d"));
		Assert.Equal(string.Empty, manifest.GetBundleCRCByName("content"));
		// Once the options are replaced, content moves from the Main load list to the Battle one.
		// A known asset's local path is now an empty string rather than null.
		Assert.Empty(manifest.GetLoadList(GameScene.Main));
		Assert.Contains("content", manifest.GetLoadList(GameScene.Battle));
		Assert.Equal(string.Empty, manifest.GetLocalAssetPath("defs"));
	}

	[Fact]
	public void LanguageAndLocaleFilesParse()
	{
		var xml = new XmlDocument();
		xml.Load(ProjectFile("Assets/Bundles/languagesInt.xml"));
		var english = (XmlElement)xml.GetElementsByTagName("language")[0];
		Assert.Equal("en", english.GetAttribute("shortcut"));
		Assert.Equal("English", english.GetAttribute("native"));

		var strings = Utils.JsonUtils.Deserialize<Dictionary<string, string>>(File.ReadAllText(ProjectFile("Assets/Bundles/common_en.json")));
		Assert.Equal("Player", strings["player"]);
		// The key map must be an empty JSON object.
		Assert.Empty(Utils.JsonUtils.Deserialize<Dictionary<string, object>>(File.ReadAllText(ProjectFile("Assets/Bundles/key_map.json"))));
	}

	[Fact]
	public void PlayerPreferencesKeepTypedValues()
	{
		string session = PlayerPreferences.SqSessionId;
		double? offer = PlayerPreferences.OfferShownDate;
		try
		{
			PlayerPreferences.SqSessionId = null;
			Assert.Null(PlayerPreferences.SqSessionId);
			PlayerPreferences.SqSessionId = "s1";
			Assert.Equal("s1", PlayerPreferences.SqSessionId);

			// The fraction must survive the round trip, and null clears the value entirely.
			PlayerPreferences.OfferShownDate = 1700000000123.5;
			Assert.Equal(1700000000123.5, PlayerPreferences.OfferShownDate);
			PlayerPreferences.OfferShownDate = null;
			Assert.False(PlayerPreferences.OfferShownDate.HasValue);

			// Passing a value stores it. Calling with no value reads it back, and once the key is
			// deleted the read gives true.
			PlayerPreferences.TouchBoolPreference("boot_test_flag", false);
			Assert.False(PlayerPreferences.TouchBoolPreference("boot_test_flag"));
			PlayerPreferences.DeleteKey("boot_test_flag");
			Assert.True(PlayerPreferences.TouchBoolPreference("boot_test_flag"));
		}
		finally
		{
			PlayerPreferences.SqSessionId = session;
			PlayerPreferences.OfferShownDate = offer;
		}
	}

	[Fact]
	public void SeenNewsAreCountedAndReported()
	{
		// The value starts at −1, so a missing OnSeenBannersSet call shows up in the assertion.
		int reported = -1;
		Action<int> handler = count => reported = count;
		PlayerPreferences.OnSeenBannersSet += handler;
		try
		{
			var all = new List<long> { 10, 20, 30 };
			// With nothing seen, all three timestamps are unseen. Marking 20 seen reports and
			// leaves 2.
			PlayerPreferences.SetSeenTimestamps(new List<long>(), all, null);
			Assert.Equal(3, PlayerPreferences.GetUnseenNewsCount(null, all));

			PlayerPreferences.SetSeenTimestamps(new List<long> { 20 }, all, null);
			Assert.Equal(2, reported);
			Assert.Equal(2, PlayerPreferences.GetUnseenNewsCount(null, all));
		}
		finally
		{
			PlayerPreferences.OnSeenBannersSet -= handler;
		}
	}

	[Fact]
	public void CoroutineDispatcherRunsLaterAndStopsByOwner()
	{
		var dispatcher = new GameObject("CoroutineDispatcherTest").AddComponent<CoroutineDispatcher>();
		var owner = new object();
		var other = new object();
		var ran = new List<string>();

		// InvokeMethod runs on the next frame. Invoke waits the given number of seconds.
		dispatcher.InvokeMethod(owner, () => ran.Add("next frame"));
		dispatcher.Invoke(owner, () => ran.Add("stopped"), 1f);
		dispatcher.Invoke(other, () => ran.Add("other"), 0.5f);
		Assert.Empty(ran);

		Engine.Step(0.1f);
		Engine.Step(0.1f);
		// After two steps of 0.1 s (0.2 s) only the next-frame call has run; the 0.5 s and 1 s
		// calls are still waiting.
		Assert.Equal(new[] { "next frame" }, ran);

		// This cancels only the owner's 1 s call. Twenty steps of 0.1 s (2 s) then run "other"
		// alone.
		dispatcher.StopForObject(owner);
		Engine.Run(20, 0.1f);
		Assert.Equal(new[] { "next frame", "other" }, ran);

		UnityEngine.Object.Destroy(dispatcher.gameObject);
		// The extra step lets the engine process the Destroy.
		Engine.Step(0.1f);
	}
}
