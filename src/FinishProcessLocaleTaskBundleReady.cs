/*
 * Reads the already loaded common_<shortcut> text asset, strips its comments and parses it as a
 * JSON string dictionary. The asset is then unloaded and the strings are added to the locale. A
 * missing asset throws. If the first parse throws, the task logs it and parses the same text again
 * after reading it back through a UTF-8 stream; a second failure propagates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class FinishProcessLocaleTaskBundleReady : ContainerTask
{
    public FinishProcessLocaleTaskBundleReady()
    {
    }

    public override void Start()
    {
        base.Start();
        string langShortcut = Locale.Instance.GetCurrentLanguageShortcut(Container);
        // Example: shortcut "en" gives "common_en", the same id LoadSelectedLocaleStringsTask
        // fetches.
        string locaId = "common_" + langShortcut;

        var localisationFile = ResourceStorage.Instance.Get<TextAsset>(locaId);
        if (localisationFile == null)
        {
            throw new Exception(string.Format("No locale file '{0}' in storage", locaId));
        }

        Dictionary<string, string> localeData = null;

        try
        {
            localeData = Utils.JsonUtils.Deserialize<Dictionary<string, string>>(
                Utils.JsonUtils.RemoveJsonComments(localisationFile.text));
        }
        catch (Exception e)
        {
            DebugLogs.D.LogError("Scripts", "Failed to parse locale:" + locaId + " '" + e.Message + "' Retrying...");

            var data = Encoding.UTF8.GetBytes(localisationFile.text);
            using (var stream = new MemoryStream(data))
            using (var reader = new StreamReader(stream))
            {
                localeData = Utils.JsonUtils.Deserialize<Dictionary<string, string>>(
                    Utils.JsonUtils.RemoveJsonComments(reader.ReadToEnd()));
            }
        }

        Container.Use<DevelopmentLogger>().Log("Locale created", locaId);
        // Only the parsed dictionary is kept; the asset is unloaded before the strings are added.
        ResourceStorage.Instance.Unload(locaId);
        Container.Use<DevelopmentLogger>().Log("Locale bundle unloaded", locaId);
        Locale.Instance.AddLocaleStrings(localeData);
    }
}
