/*
 * Stores localized strings by id and resolves lookups through an optional id remapping and a
 * per-user-group override. It also chooses the active language from saved preferences, the system
 * language or config, skipping locales marked unsupported. The static Instance and IsInitialized
 * are shared by all callers and must be set before Get is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Globalization.Localization;
using UnityEngine;


[InstantiateAtRegister]
public class Locale : ServiceBase, ILocale
{
    private static Locale _instance;
    /// <summary>
    /// Static flag: Initialize sets it and Reset clears it, independent of whether any strings were
    /// loaded.
    /// </summary>
    private static bool _isInitialized;

    /// <summary>
    /// Later calls to AddLocaleStrings overwrite earlier values that share a key.
    /// </summary>
    private readonly Dictionary<string, string> _localeStrings = new Dictionary<string, string>();
    private readonly List<string> _unsupportedLocales = new List<string>();

    private LocaleCompatibility _compatibility;

    public event Action OnSupportedLocalesLoaded;

    bool ILocale.IsInitialized
    {
        get { return IsInitialized; }
    }

    string ILocale.Get(string key, params object[] args)
    {
        return Get(key, args);
    }

    string ILocale.GetSystemLanguageShortcut()
    {
        return GetSystemLanguageShortcut();
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        _instance = this;
    }

    public static bool IsInitialized
    {
        get { return _isInitialized; }
    }

    public static Locale Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Goes through Instance, which is assigned only in OnContainerSet.
    /// </summary>
    public static string Get(string key, params object[] args)
    {
        return Instance.GetString(key, args);
    }

    public static string GetSystemLanguageShortcut()
    {
        // For the enum name "English" the result is "en"; names shorter than two characters give
        // "na".
        var systemLanguage = Application.systemLanguage.ToString();

        if (string.IsNullOrEmpty(systemLanguage) || systemLanguage.Length < 2)
        {
            return "na";
        }

        if (systemLanguage.Length > 2)
        {
            systemLanguage = systemLanguage.Substring(0, 2)
                                           .ToLower();
        }

        return systemLanguage.ToLower();
    }
    
    #region tabs fix
    
    /// <summary>
    /// Applied only by the GetString overload that takes args.
    /// </summary>
    private static string ReplaceTabs(string input)
    {
        return input.Replace("\t", "    ");
    }

    #endregion

    public List<LanguageInfo> SupportedLanguages { get; set; }

    public LanguageInfo CurrentLanguage { get; private set; }

    /// <summary>
    /// Sets the flag, the id mapping and CurrentLanguage; strings are added separately through
    /// AddLocaleStrings.
    /// </summary>
    public void Initialize(LocaleCompatibility compatibility, LanguageInfo curLanguageInfo)
    {
        _isInitialized = true;
        _compatibility = compatibility;

        CurrentLanguage = curLanguageInfo;
    }

    /// <summary>
    /// Keeps the compatibility map, unsupported list and CurrentLanguage.
    /// </summary>
    public void Reset()
    {
        _isInitialized = false;
        _localeStrings.Clear();
    }

    /// <summary>
    /// Also clears the saved language shortcut, even for an id already listed, so the next
    /// GetCurrentLanguageShortcut picks again from the system language or config.
    /// </summary>
    public void AddUnsupportedLocale(string id)
    {
        if (string.IsNullOrEmpty(id))
            return;
        if (!_unsupportedLocales.Contains(id))
            _unsupportedLocales.Add(id);

        PlayerPreferences.LanguageShortcut = null;
    }

    public bool HasUnsupportedLocale(string id)
    {
        return _unsupportedLocales.Contains(id);
    }

    public void AddLocaleStrings(Dictionary<string, string> strings)
    {
        if (strings == null)
            return;

        foreach (var item in strings)
        {
            _localeStrings[item.Key] = item.Value;
        }
    }

    /// <summary>
    /// The id is first mapped through _compatibility. "hello" used by group "B" tries "hello_B"
    /// first, then "hello". If neither exists, the mapped id itself is returned.
    /// </summary>
    public string GetString(string id)
    {
        if (string.IsNullOrEmpty(id))
        {
            DebugLogs.D.LogWarning(LogCategory.Common, "Empty locale id requested");
            return string.Empty;
        }

        var finalId = id;

        if (_compatibility != null)
        {
            finalId = _compatibility[id];
        }

        string result;
        // Any exception from the group lookup, such as a missing IUserGroup service, is ignored
        // and the plain id is tried.
        try
        {
            if (_localeStrings.TryGetValue(finalId + '_' + Use<IUserGroup>().GroupId, out result))
            {
                return result;
            }
        }
        catch (Exception)
        {
        }

        if (!_localeStrings.TryGetValue(finalId, out result))
        {
            // The warning shows the requested id while the returned text is the mapped id.
            DebugLogs.D.LogWarning(LogCategory.Common, string.Format("No string with id = '{0}' or locale isn't initialized", id));
            return finalId;
        }

        return result;
    }

    public string GetString(string id, params object[] args)
    {
        string str = GetString(id);
        // Without args the text skips string.Format, so braces stay literal; with args they must
        // be valid format items.
        if (args.Length > 0)
        {
            str = string.Format(str, args);
        }
        return ReplaceTabs(str);
    }

    public void PublishSupportedLanguageLoaded()
    {
        if (OnSupportedLocalesLoaded != null)
        {
            OnSupportedLocalesLoaded();
        }
    }

    /// <summary>
    /// Matches by Shortcut but checks the unsupported list by Name. Not found, unsupported, or a
    /// null SupportedLanguages list all log an event and fall back to the default language.
    /// </summary>
    public LanguageInfo GetLanguageInfoByShortcut(string shortcut, IServiceContainer container)
    {
        if (SupportedLanguages != null)
        {
            var language = SupportedLanguages.FirstOrDefault(language1 => language1.Shortcut == shortcut);
            if (language != null)
            {
                if (!_unsupportedLocales.Contains(language.Name))
                {
                    return language;
                }
                UserEventLog.LogEvent(UserEventType.custom_evt, null, "locale_is_in_unsupported", shortcut);  
                return GetDefaultLanguageInfo(container);
            }
        }
        UserEventLog.LogEvent(UserEventType.custom_evt, null, "locale_not_found_in_supported", shortcut);
        return GetDefaultLanguageInfo(container);

    }

    public LanguageInfo GetDefaultLanguageInfo(IServiceContainer container)
    {
        if (SupportedLanguages != null)
        {
            var configShortcut = container.Use<IConfig>().GetLanguageShortcut();
            var defaultLanguage = SupportedLanguages.FirstOrDefault(languageInfo => languageInfo.Shortcut == configShortcut);

            if (defaultLanguage != null)
            {
                return defaultLanguage;
            }
        }

        // The hardcoded English fallback leaves InputRanges null.
        return new LanguageInfo
        {
            Name = "English",
            Shortcut = "en",
            Culture = "en-US",
            Native = "English"

        };
    }

    /// <summary>
    /// The saved preference comes first. Next is a supported language whose Name equals the system
    /// language enum name, for example "English", unless it is listed as unsupported. The config
    /// shortcut is the last fallback. SupportedLanguages must be set when no preference is saved.
    /// </summary>
    public string GetCurrentLanguageShortcut(IServiceContainer container)
    {
        var id = GetSavedLanguageShortcut();

        if (string.IsNullOrEmpty(id))
        {
            var systemLanguage = SupportedLanguages.FirstOrDefault(language => language.Name == Application.systemLanguage.ToString());

            if (systemLanguage != null && !_unsupportedLocales.Contains(systemLanguage.Name))
            {
                id = systemLanguage.Shortcut;
                DebugLogs.D.Log(LogCategory.Common, "Locale loaded from supported languages " + id);
            }
            else
            {
                id = container.Use<IConfig>().GetLanguageShortcut();
                DebugLogs.D.Log(LogCategory.Common, "Locale loaded from config " + id);
            }
        }
        else
        {
            DebugLogs.D.Log(LogCategory.Common, "Locale loaded from prefs " + id);
        }

        return id;
    }

    private string GetSavedLanguageShortcut()
    {
        return PlayerPreferences.LanguageShortcut;
    }

}
