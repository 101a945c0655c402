/*
 * Loads the hint lines for the player's language once locales are ready and hands them out in
 * rotation, keeping the position in PlayerPreferences.HintNumber; until Init has loaded them,
 * NextHint returns an empty string.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class HintsTable {
  private string[] mHints = new string[]{};

  public event Action OnInitialized;

  public void Init() {
    if (Locale.IsInitialized) {
      OnSupportedLanguagesLoaded();
    } else {
      Locale.Instance.OnSupportedLocalesLoaded += OnSupportedLanguagesLoaded;
    }
  }

  private void OnSupportedLanguagesLoaded() {
    Locale.Instance.OnSupportedLocalesLoaded -= OnSupportedLanguagesLoaded;
    var asset = Resources.Load<TextAsset>("Locales/" + PlayerPreferences.LanguageShortcut + "_loader_hint");
    if (asset != null) {
      mHints = asset.text.Split(new char[] { '\n' }, 100);
    } else {
      mHints = new string[]{};
    }
    if(OnInitialized != null) {
      OnInitialized();
    }
  }

  private int CountHints {
    get {
      return mHints.Length;
    }
  }

  public string NextHint {
    get {
      if (CountHints == 0) {
        return string.Empty;
      }
      // Wrapping first keeps the index valid if the list has shrunk, e.g. HintNumber 7 with 5
      // hints reads index 2 and stores 3.
      PlayerPreferences.HintNumber %= CountHints;
      return mHints[PlayerPreferences.HintNumber++];
    }
  }

}
