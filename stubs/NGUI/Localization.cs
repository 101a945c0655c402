// Stand-in for NGUI's Localization (library not available): key/value dictionaries per language and
// the current language.
using System.Collections.Generic;

public static class Localization
{
	static readonly Dictionary<string, Dictionary<string, string>> mLanguages = new Dictionary<string, Dictionary<string, string>>();
	static string mLanguage;

	public static string[] knownLanguages
	{
		get
		{
			string[] names = new string[mLanguages.Count];
			mLanguages.Keys.CopyTo(names, 0);
			return names;
		}
	}

	public static string language
	{
		get { return mLanguage; }
		set { mLanguage = value; }
	}

	public static void Set(string languageName, Dictionary<string, string> dictionary)
	{
		mLanguages[languageName] = dictionary;
		if (mLanguage == null) mLanguage = languageName;
	}

	public static bool Exists(string key)
	{
		Dictionary<string, string> dict;
		return mLanguage != null && mLanguages.TryGetValue(mLanguage, out dict) && dict.ContainsKey(key);
	}

	/// <summary>The value of the key in the current language, or the key itself.</summary>
	public static string Get(string key)
	{
		Dictionary<string, string> dict;
		string val;
		if (mLanguage != null && mLanguages.TryGetValue(mLanguage, out dict) && dict.TryGetValue(key, out val)) return val;
		return key;
	}
}
