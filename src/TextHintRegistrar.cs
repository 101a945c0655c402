using UnityEngine;

/// <summary>
/// Shows a text hint for the object it sits on; the hint follows Text.
/// </summary>
public class TextHintRegistrar : MonoBehaviour
{
	private string mText;

	private bool mAwake;

	public string Text
	{
		get { return mText; }
		set
		{
			mText = value;
			if (mAwake)
			{
				Bind();
			}
		}
	}

	public void Awake()
	{
		mAwake = true;
		if (mText != null)
		{
			Bind();
		}
	}

	private void Bind()
	{
		HintManager.Instance.UnbindHint(this);
		if (!string.IsNullOrEmpty(mText))
		{
			HintManager.Instance.BindHint(this, mText);
		}
	}

	private void OnDestroy()
	{
		if (HintManager.Instance != null)
		{
			HintManager.Instance.UnbindHint(this);
		}
	}
}
