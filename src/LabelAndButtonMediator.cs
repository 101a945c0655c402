using UnityEngine;

/// <summary>
/// Placeholder shown over an empty list: a message alone, or a message with a button under it
/// (the button's action is wired by the dialog that owns it).
/// </summary>
public class LabelAndButtonMediator : MonoBehaviour
{
	[SerializeField]
	private UILabel mLabel;

	[SerializeField]
	private GameObject mButton;

	public void ShowLabel(string text)
	{
		mLabel.text = text;
		NGUITools.SetActive(mButton, false);
	}

	public void ShowLabelAndButton(string text)
	{
		mLabel.text = text;
		NGUITools.SetActive(mButton, true);
	}
}
