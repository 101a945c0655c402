using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints a GUI object and everything under it with one colour (grey for disabled or received
/// items), leaving chosen child objects untouched, and takes the tint back off.
/// </summary>
public class ColorEffectHelper
{
	private readonly GameObject mTarget;
	private readonly Color mColor;
	private ColorEffectElementMediator mEffect;

	public ColorEffectHelper(GameObject target, Color color)
	{
		mTarget = target;
		mColor = color;
	}

	/// <summary>
	/// Tints the target; the objects in ignore (and their children) keep their colours.
	/// </summary>
	public void SetColor(List<GameObject> ignore)
	{
		if (mTarget == null)
		{
			return;
		}
		List<Component> ignoreList = null;
		if (ignore != null)
		{
			ignoreList = new List<Component>();
			foreach (var go in ignore)
			{
				if (go != null)
				{
					ignoreList.AddRange(go.GetComponentsInChildren<Component>(true));
				}
			}
		}
		mEffect = ColorEffectElementMediator.SetColorEffect(mTarget, mColor, ignoreList);
	}

	public void RollBackColor()
	{
		if (mEffect == null && mTarget != null)
		{
			mEffect = mTarget.GetComponent<ColorEffectElementMediator>();
		}
		if (mEffect != null)
		{
			ColorEffectElementMediator.RemoveColorEffect(mEffect);
		}
	}

	/// <summary>
	/// Tinted while held down, restored on release.
	/// </summary>
	public void Press(bool isPressed)
	{
		if (isPressed)
		{
			SetColor(null);
		}
		else
		{
			RollBackColor();
		}
	}
}
