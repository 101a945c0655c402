/*
 * Clears caches once per build. When no prevVersion is stored, or it differs from the current
 * build number, it clears the device cache, stores the current build and saves prefs. It then
 * cleans Unity's asset bundle cache and only logs if that throws.
 */
using System;
using UnityEngine;

public class ClearCacheTask : ContainerTask
{
    public ClearCacheTask()
    {

    }

    public override void Start()
    {
        DebugLogs.D.LogWarning("Social", "ClearCacheTask");
        base.Start();
        DebugLogs.D.LogWarning("Social", "ClearCacheTask   1");
        bool canClearCache = PlayerPrefs.HasKey("prevVersion");
        DebugLogs.D.LogWarning("Social", "ClearCacheTask   2");
        // Example: stored "100" against build "101" gives true and clears; stored "101" against
        // "101" returns early.
        bool clearCache = !canClearCache || Container.Use<IConfig>().BuildNumber != PlayerPrefs.GetString("prevVersion");
        DebugLogs.D.LogWarning("Social", "ClearCacheTask   3");
        if (!clearCache)
        {
            return;
        }

        Container.Use<IHardwareInfo>().ClearDeviceCache();
        // The version is saved before CleanCache, so the record persists even if cleaning the
        // cache fails.
        PlayerPreferences.SetPreference("prevVersion", Container.Use<IConfig>().BuildNumber);
        DebugLogs.D.LogWarning("Social", "ClearCacheTask   6");
        PlayerPrefs.Save();

        DebugLogs.D.LogWarning("Social", "ClearCacheTask   |   before clear");
        try
        {
            DebugLogs.D.LogWarning("Social", "ClearCacheTask   |   try clear");
            Caching.CleanCache();
            DebugLogs.D.LogWarning("Social", "ClearCacheTask   |   after celar ");
        }
        catch (Exception ex)
        {
            DebugLogs.D.Log("Loading", "Can't clear cache: " + ex.Message);
        }
    }

}
