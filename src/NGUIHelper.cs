using System;
using UnityEngine;

/// <summary>
/// The game's helpers around NGUI: enabling and locking buttons, highlighting objects, alpha tweens
/// and panel lookup.
/// </summary>
public static class NGUIHelper
{
	/// <summary>
	/// Enables or disables the button; with changeColor the button also shows its normal or disabled
	/// colour at once.
	/// </summary>
	public static void ButtonEnable(this UIButton button, bool enable, bool changeColor = true)
	{
		if (button == null)
		{
			return;
		}
		button.isEnabled = enable;
		if (changeColor)
		{
			button.SetState(enable ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
		}
	}

	/// <summary>Disables the button until the returned action is run.</summary>
	public static Action LockButton(this UIButton button)
	{
		ButtonEnable(button, false);
		return () => ButtonEnable(button, true);
	}

	/// <summary>Makes the object's widgets blink until the returned blinker is destroyed.</summary>
	public static WidgetBlinker Highlight(GameObject go)
	{
		WidgetBlinker blinker = go.GetComponent<WidgetBlinker>();
		return blinker != null ? blinker : go.AddComponent<WidgetBlinker>();
	}

	public static void RemoveAllTweens(GameObject go)
	{
		foreach (UITweener tween in go.GetComponentsInChildren<UITweener>(true))
		{
			UnityEngine.Object.Destroy(tween);
		}
	}

	public static TweenAlpha BeginTweenAlpha(GameObject go, float duration, float from, float to, float delay)
	{
		TweenAlpha tween = TweenAlpha.Begin(go, duration, to);
		tween.from = from;
		tween.delay = delay;
		tween.ResetToBeginning();
		tween.PlayForward();
		return tween;
	}

	public static UIPanel GetPanelInHierarchy(Transform t)
	{
		return NGUITools.FindInParents<UIPanel>(t);
	}
}
