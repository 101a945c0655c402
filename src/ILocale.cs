/*
 * Localization service. It tracks the supported and current languages and looks up strings by key
 * or id with format arguments. It also adds strings in bulk, records unsupported locale ids, and
 * resolves languages using an IServiceContainer.
 */
using System;
using System.Collections.Generic;
using Globalization.Localization;

public interface ILocale : IViewService, IServiceBase
{
	event Action OnSupportedLocalesLoaded;

	bool IsInitialized { get; }

	List<LanguageInfo> SupportedLanguages
	{
		get;
		set;
	}

	LanguageInfo CurrentLanguage { get; }

	string Get(string key, params object[] args);

	string GetSystemLanguageShortcut();

	void Initialize(LocaleCompatibility compatibility, LanguageInfo curLanguageInfo);

	void Reset();

	void AddUnsupportedLocale(string id);

	bool HasUnsupportedLocale(string id);

	void AddLocaleStrings(Dictionary<string, string> strings);

	string GetString(string id);

	/// <summary>
	/// GetString has an overload with params arguments and one without; Get always takes params
	/// arguments.
	/// </summary>
	string GetString(string id, params object[] args);

	void PublishSupportedLanguageLoaded();

	LanguageInfo GetLanguageInfoByShortcut(string shortcut, IServiceContainer container);

	LanguageInfo GetDefaultLanguageInfo(IServiceContainer container);

	string GetCurrentLanguageShortcut(IServiceContainer container);
}
