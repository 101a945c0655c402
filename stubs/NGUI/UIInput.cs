// Stand-in for NGUI's UIInput (library not available): an editable text field. The value is shown
// in its label (the default text when empty); changes run onChange, Submit runs onSubmit, both with
// UIInput.current set. Typed text comes through Insert, which applies onValidate and the limit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;
	public static UIInput selection;

	UILabel mLabel;
	public int characterLimit = 0;
	public OnValidate onValidate;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue;
	[System.NonSerialized] protected string mDefaultText = "";
	[System.NonSerialized] protected bool mStarted = false;

	public UILabel label
	{
		get { return mLabel; }
		set
		{
			mLabel = value;
			if (mStarted) UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public string value
	{
		get
		{
			if (!mStarted) Start();
			return mValue ?? "";
		}
		set { Set(value, true); }
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

	/// <summary>Takes the label's text as the default text the first time.</summary>
	public void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (label != null)
		{
			if (string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
			UpdateLabel();
		}
	}

	public void Set(string value) { Set(value, true); }

	public void Set(string value, bool notify)
	{
		if (!mStarted) Start();
		if (value == null) value = "";
		if (mValue == value) return;
		mValue = value;
		UpdateLabel();
		if (notify) ExecuteOnChange();
	}

	/// <summary>Adds typed text at the end, character by character, through onValidate and the limit.</summary>
	public void Insert(string text)
	{
		string s = value;
		for (int i = 0; i < text.Length; ++i)
		{
			if (characterLimit > 0 && s.Length >= characterLimit) break;
			char c = text[i];
			if (onValidate != null) c = onValidate(s, s.Length, c);
			if (c != 0) s += c;
		}
		Set(s, true);
	}

	public void Submit()
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = null;
		}
	}

	protected void ExecuteOnChange()
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = null;
		}
	}

	public void UpdateLabel()
	{
		if (label == null) return;
		label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
