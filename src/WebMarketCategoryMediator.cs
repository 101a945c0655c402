/*
 * A web market category tab that exposes its counter and label and can grey itself out.
 */
using UnityEngine;

public class WebMarketCategoryMediator : TabMediator
{
	[SerializeField]
	private CounterWidget mCounter;

	public CounterWidget Counter
	{
		get
		{
			return this.mCounter;
		}
	}

	public UILabel Label
	{
		get
		{
			return this.mLabel;
		}
	}

	public void SetDisabled()
	{
		base.GetComponent<UIButton>().isEnabled = false;
		// Disables clicking and tints the inherited label and icon mid-grey at full opacity.
		this.mLabel.color = new Color32(128, 128, 128, byte.MaxValue);
		this.mIcon.color = new Color32(128, 128, 128, byte.MaxValue);
	}
}
