/*
 * Resolves the current language, stores it for the localization helper and player preferences, and
 * announces the supported languages. It then builds a LocaleCompatibility from the key_map asset
 * and initializes the locale with it. key_map must already be in storage, as LoadLocaleKeyMapTask
 * loads it; otherwise the task throws.
 */
using System;
using UnityEngine;

public class InitializeLocaleTask : ContainerTask
{
    public InitializeLocaleTask()
    {
    }

    public override void Start()
    {
        base.Start();

        string langShortcut = Locale.Instance.GetCurrentLanguageShortcut(Container);
        var langInfo = Locale.Instance.GetLanguageInfoByShortcut(langShortcut, Container);
        Assets.Scripts.Common.LocalizationHelper.CurrentLanguage = langInfo;
        PlayerPreferences.LanguageShortcut = langShortcut;

        Locale.Instance.PublishSupportedLanguageLoaded();

        var localeKeyMap = ResourceStorage.Instance.Get<TextAsset>("key_map");
        if (localeKeyMap == null)
        {
            throw new Exception("No locale key map file in storage");
        }

        // IsIntVersion true selects the Int compatibility type; false selects Ru.
        var type = Container.Use<IConfig>().IsIntVersion ? Globalization.Localization.LocaleCompatibility.Type.Int : Globalization.Localization.LocaleCompatibility.Type.Ru;
        var parser = new Globalization.Localization.LocaleCompatibilityParser(type, new Utils.JSONSerializer());

        var localeComatibiliy = new Globalization.Localization.LocaleCompatibility(
            localeKeyMap.text,
            parser);
        Locale.Instance.Initialize(localeComatibiliy, langInfo);
    }
}
