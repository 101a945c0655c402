/*
 * Lazily loads one settings object from the ApplicationSettings text asset in Resources, parsed by
 * JsonUtils.GetObjectFromJson. Instance calls Reload on first access, and Reload can be called
 * again to replace the cached object.
 */
using UnityEngine;
using Newtonsoft.Json;
using DebugLogs;

/// <summary>
/// Класс напарсит Resources/ApplicationSettings.json автоматически
/// </summary>
public class ApplicationSettings
{
    const string settingsFileName = "ApplicationSettings";
    static ApplicationSettings instance = null;

    public ApplicationSettings()
    {

    }

    public string BuildVersion { get; set; }
    public ResourcesSettings ResourcesData { get; set; }

    public static ApplicationSettings Instance
    {
        get
        {
            if (instance == null)
            {
                try
                {
                    Reload();
                } catch (System.Exception error)
                {
                    D.Log("Common", "Settings file parsing failed. Error loading settings file: " + error);
                    // On failure the cached instance stays null, so the next access tries loading
                    // again.
                    return null;
                }
            }

            return instance;
        }
    }

    public static void Reload()
    {
        TextAsset settingsData = Resources.Load(settingsFileName) as TextAsset;

        instance = Utils.JsonUtils.GetObjectFromJson<ApplicationSettings>(settingsData.ToString());
    }
}
