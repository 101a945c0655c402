/*
 * Keeps an index into the list of icon names, moves it with wrap-around from the two buttons, and
 * writes the selected name to the sprite. Only button steps raise CurrentIndexChanged; the
 * property setters do not.
 */
using System;
using UnityEngine;

/// <summary>
/// Picks one of IconNames with the next and previous buttons and shows it, tinted, on a sprite.
/// </summary>
public class UIIconInput : MonoBehaviour
{
	[SerializeField]
	private UISprite mIcon;

	[SerializeField]
	private UIButton mNextButton;

	[SerializeField]
	private UIButton mPreviousButton;

	private string[] mIconNames = new string[0];

	private int mIndex;

	public event Action CurrentIndexChanged;

	public string[] IconNames
	{
		get { return mIconNames; }
		set
		{
			// A null list becomes empty, so CurrentIconName then yields null and Step does
			// nothing.
			mIconNames = value ?? new string[0];
			mIndex = 0;
			Refresh();
		}
	}

	public string CurrentIconName
	{
		get { return mIconNames.Length > 0 ? mIconNames[mIndex] : null; }
		set
		{
			int index = Array.IndexOf(mIconNames, value);
			// A name that is not in the list selects the first entry.
			mIndex = index >= 0 ? index : 0;
			Refresh();
		}
	}

	public Color CurrentIconColor
	{
		get { return mIcon.color; }
		set { mIcon.color = value; }
	}

	private void Awake()
	{
		EventDelegate.Add(mNextButton.onClick, () => Step(1));
		EventDelegate.Add(mPreviousButton.onClick, () => Step(-1));
	}

	private void Step(int delta)
	{
		if (mIconNames.Length == 0)
		{
			return;
		}
		// Adding Length keeps the sum non-negative before the modulo. With 4 names, stepping back
		// from 0 gives (0 - 1 + 4) % 4 = 3.
		mIndex = (mIndex + delta + mIconNames.Length) % mIconNames.Length;
		Refresh();
		if (CurrentIndexChanged != null)
		{
			CurrentIndexChanged();
		}
	}

	private void Refresh()
	{
		mIcon.spriteName = CurrentIconName;
	}
}
