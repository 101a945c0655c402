using UnityEngine;

/// <summary>
/// This simple script lets you select the current language from a popup list.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	/// <summary>
	/// Fills the list in Awake so it is ready before other Start calls run.
	/// </summary>
	void Awake () { mList = GetComponent<UIPopupList>(); Refresh(); }

	void Start ()
	{
		// UIPopupList.current is the list that raised onChange.
		EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; });
	}

	/// <summary>
	/// Localization should know about all the languages you want to select from,
	/// so it's generally a good idea to populate your list in its Awake() function.
	/// </summary>

	public void Refresh()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}
	}
}
