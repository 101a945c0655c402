// Stand-in for NGUI's UIButtonColor (library not available): gives the target widget the colour of
// the button's state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	GameObject mTweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	[System.NonSerialized] protected Color mDefaultColor;
	[System.NonSerialized] protected bool mInitDone = false;
	[System.NonSerialized] protected State mState = State.Normal;
	[System.NonSerialized] protected UIWidget mWidget;

	public GameObject tweenTarget
	{
		get { return mTweenTarget; }
		set { mTweenTarget = value; }
	}

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	/// <summary>Colour of the normal state; taken from the target widget the first time it is needed.</summary>
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) OnInit();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			if (mState == State.Normal) ApplyColor(value);
		}
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
		mDefaultColor = mWidget != null ? mWidget.color : Color.white;
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		mState = state;
		// The colour is set at once, and both the instant argument and duration are ignored.
		// NGUI's UIButtonColor tweens to the colour over duration with TweenColor unless instant
		// is true.
		switch (state)
		{
			case State.Hover: ApplyColor(hover); break;
			case State.Pressed: ApplyColor(pressed); break;
			case State.Disabled: ApplyColor(disabledColor); break;
			default: ApplyColor(mDefaultColor); break;
		}
	}

	protected void ApplyColor(Color c)
	{
		if (mWidget != null) mWidget.color = c;
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
