// Stand-in for NGUI's UIProgressBar (library not available): a value from 0 to 1 (snapped to
// numberOfSteps when set) shown by the foreground widget's fill or width; a change runs onChange
// with UIProgressBar.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public delegate void OnDragFinished();

	public static UIProgressBar current;

	public OnDragFinished onDragFinished;
	public int numberOfSteps = 0;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	protected UIWidget mBG;
	protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	[System.NonSerialized] int mFullWidth = -1;

	public UIWidget foregroundWidget
	{
		get { return mFG; }
		set
		{
			mFG = value;
			mFullWidth = -1;
			ForceUpdate();
		}
	}

	public UIWidget backgroundWidget
	{
		get { return mBG; }
		set { mBG = value; }
	}

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			float after = this.value;
			if (before == after) return;
			ForceUpdate();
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
	}

	public float alpha
	{
		get
		{
			if (mFG != null) return mFG.alpha;
			if (mBG != null) return mBG.alpha;
			return 1f;
		}
		set
		{
			if (mFG != null) mFG.alpha = value;
			if (mBG != null) mBG.alpha = value;
		}
	}

	/// <summary>Shows the value: a filled sprite is filled, another widget is sized.</summary>
	public virtual void ForceUpdate()
	{
		if (mFG == null) return;
		UIBasicSprite sprite = mFG as UIBasicSprite;
		if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
		{
			sprite.fillAmount = value;
			return;
		}
		if (mFullWidth < 0) mFullWidth = mBG != null ? mBG.width : mFG.width;
		mFG.width = Mathf.RoundToInt(mFullWidth * value);
	}

	protected void NotifyDragFinished()
	{
		if (onDragFinished != null) onDragFinished();
	}
}
