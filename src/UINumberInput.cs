using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A number between MinValue and MaxValue shown on a label and changed by one with the increase
/// and decrease buttons; onValueChanged runs on every change.
/// </summary>
public class UINumberInput : MonoBehaviour
{
	[SerializeField]
	private UILabel mLabel;

	[SerializeField]
	private UIButton mIncreaseButton;

	[SerializeField]
	private UIButton mDecreaseButton;

	public List<EventDelegate> onValueChanged = new List<EventDelegate>();

	private int mValue;

	private int mMinValue;

	private int mMaxValue = int.MaxValue;

	public int MinValue
	{
		get { return mMinValue; }
		set
		{
			mMinValue = value;
			Value = mValue;
		}
	}

	public int MaxValue
	{
		get { return mMaxValue; }
		set
		{
			mMaxValue = value;
			Value = mValue;
		}
	}

	public int Value
	{
		get { return mValue; }
		set
		{
			int clamped = Mathf.Clamp(value, mMinValue, mMaxValue);
			bool changed = clamped != mValue;
			mValue = clamped;
			mLabel.text = mValue.ToString();
			NGUIHelper.ButtonEnable(mIncreaseButton, mValue < mMaxValue);
			NGUIHelper.ButtonEnable(mDecreaseButton, mValue > mMinValue);
			if (changed)
			{
				EventDelegate.Execute(onValueChanged);
			}
		}
	}

	private void Awake()
	{
		EventDelegate.Add(mIncreaseButton.onClick, () => Value = mValue + 1);
		EventDelegate.Add(mDecreaseButton.onClick, () => Value = mValue - 1);
		mLabel.text = mValue.ToString();
	}
}
