using UnityEngine;

/// <summary>
/// A badge with a number: shown only while the number is above zero, or while it carries a text,
/// which then stands in place of the number.
/// </summary>
public class CounterWidget : MonoBehaviour
{
	[SerializeField]
	private UILabel mLabel;

	private string mText = string.Empty;

	private int mValue;

	public string Text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			Refresh();
		}
	}

	public int Value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			Refresh();
		}
	}

	/// <summary>Sets the number of a counter that a view may lack.</summary>
	public static void SetValue(CounterWidget widget, int value)
	{
		if (widget != null)
		{
			widget.Value = value;
		}
	}

	private void Refresh()
	{
		mLabel.text = mText.Length > 0 ? mText : mValue.ToString();
		NGUITools.SetActive(gameObject, mText.Length > 0 || mValue > 0);
	}
}
