// Stand-in for NGUI's UIButtonScale (library not available): scales the target while hovered or
// pressed.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	Transform mTweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted = false;

	public Transform tweenTarget
	{
		get { return mTweenTarget; }
		set { mTweenTarget = value; }
	}

	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		Start();
		// The scale is set at once and goes back to the base scale on release. NGUI's
		// UIButtonScale tweens over duration, and on release it returns to the hover scale while
		// the object is still hovered.
		tweenTarget.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}

	void OnHover(bool isOver)
	{
		if (!enabled) return;
		Start();
		tweenTarget.localScale = isOver ? Vector3.Scale(mScale, hover) : mScale;
	}
}
