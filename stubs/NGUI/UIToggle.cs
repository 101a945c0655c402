// Stand-in for NGUI's UIToggle (library not available): a checkbox or radio button. Its value is
// kept, shown through the active sprite's alpha, and reported to onChange (with UIToggle.current
// set); toggles of one non-zero group switch each other off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group = 0;
	UIWidget mActiveSprite;
	public bool startsActive = false;
	public bool optionCanBeNone = false;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[System.NonSerialized] bool mIsActive = true;
	[System.NonSerialized] bool mStarted = false;

	public UIWidget activeSprite
	{
		get { return mActiveSprite; }
		set { mActiveSprite = value; }
	}

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value, true);
		}
	}

	/// <summary>The active toggle of the group, if any.</summary>
	public static UIToggle GetActiveToggle(int group)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			UIToggle toggle = list[i];
			if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
		}
		return null;
	}

	void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnDisable() { list.Remove(this); }

	public void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive, true);
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}

	/// <summary>Sets the state; with notify, onChange runs when it changed.</summary>
	public void Set(bool state, bool notify)
	{
		if (!mStarted)
		{
			startsActive = state;
			Start();
			return;
		}
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			for (int i = 0; i < list.Count; )
			{
				UIToggle other = list[i];
				if (other != this && other != null && other.group == group) other.Set(false, notify);
				if (list.Count > 0 && i < list.Count && list[i] != other) continue;
				++i;
			}
		}

		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

		if (notify && current == null)
		{
			UIToggle prev = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = prev;
			}
		}
	}
}
