// Stand-in for NGUI's UIButton (library not available): runs its onClick delegates when it gets the
// OnClick message while enabled; state changes also swap the sprite of the target.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public bool dragHighlight = false;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[System.NonSerialized] string mNormalSprite;
	[System.NonSerialized] bool mIsEnabled = true;
	[System.NonSerialized] UISprite mSprite;

	/// <summary>Whether the button reacts to clicks (its collider, if any, counts); a disabled button shows its disabled state.</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled || !mIsEnabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value && mIsEnabled == value) return;
			mIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && mNormalSprite == null) mNormalSprite = mSprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (mSprite == null) return;
		string sprite = null;
		switch (state)
		{
			case State.Hover: sprite = hoverSprite; break;
			case State.Pressed: sprite = pressedSprite; break;
			case State.Disabled: sprite = disabledSprite; break;
		}
		mSprite.spriteName = string.IsNullOrEmpty(sprite) ? mNormalSprite : sprite;
	}

	protected void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}
