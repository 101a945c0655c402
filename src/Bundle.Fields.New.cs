/*
 * Describes one downloadable bundle as read from JSON. Json.NET builds it through the marked
 * constructor, which turns each resource name into an AssetInfo that points back at this bundle,
 * and parses each option string into a BundleOption. The scalar properties are set from their JSON
 * keys after construction. The read-only members answer unload and load-on-start questions from
 * the parsed options.
 */
using Newtonsoft.Json;
using DLResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public class Bundle
{
    /// <summary>
    /// версии для конкретного бандла.
    /// </summary>
    [JsonProperty("ver")]
    public int Version { get; set; }

    [JsonProperty("crc")]
    public string CRC { get; set; }

    [JsonProperty("size")]
    public int Size { get; set; }

    [JsonProperty("resources")]
    public List<string> Resources { get; set; }

    [JsonProperty("options")]
    public List<string> Options { get; set; }
    public List<AssetInfo> Assets = new List<AssetInfo>();
    public List<BundleOption> BundleOptions = new List<BundleOption>();

    /// <summary>
    /// isLocal has no JSON key, so deserialization leaves it false. When true, each asset name is
    /// the bare file name and its path is "Assets/Bundles/" plus the resource, so "ui/icon.png"
    /// gives the name "icon".
    /// </summary>
    [JsonConstructor]
    public Bundle(List<string> resources, List<string> options, bool isLocal = false)
    {
        if (resources != null)
        {
            foreach (var resource in resources)
            {
                //Для вариантов загрузки из бандлов local= false
                if (isLocal)
                {
                    var _resourceName = Path.GetFileNameWithoutExtension(resource);
                    var _localPath = "Assets/Bundles/" + resource;
                    Assets.Add(new AssetInfo(_resourceName, this, _localPath));
                    continue;
                }
                Assets.Add(new AssetInfo(resource, this));
            }
            Resources = resources;
        }

        if (options != null)
        {
            foreach (var option in options)
            {
                // Enum.Parse is case-sensitive and throws on any string that is not a BundleOption
                // name, which aborts construction.
                BundleOptions.Add((BundleOption)Enum.Parse(typeof(BundleOption), option));
            }
            Options = options;
        }
    }

    public string Name { get; set; }

    /// <summary>
    /// True unless DoNotUnload is present, so options ["DoNotUnload"] give false.
    /// </summary>
    public bool NeedUnloadImmediately
    {
        get
        {
            return BundleOptions == null
                   || !BundleOptions.Contains(BundleOption.DoNotUnload);
        }
    }
    public bool LoadOnStart(GameScene scene)
    {
        // Battle uses LoadOnStartBattleScene; every other scene uses LoadOnStartMainScene.
        return BundleOptions != null && BundleOptions.Contains(scene == GameScene.Battle ? BundleOption.LoadOnStartBattleScene : BundleOption.LoadOnStartMainScene);
    }

    public bool IsInternal
    {
        get { return BundleOptions != null && BundleOptions.Contains(BundleOption.Internal); }
    }
}
