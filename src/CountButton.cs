/*
 * Wraps the UIButton on the same GameObject with a text label and a count badge, and exposes the
 * button's click list so callers can attach handlers.
 */
using System.Collections.Generic;
using Garsatia.Gui;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class CountButton : MonoBehaviour
{
	[SerializeField]
	protected UILabel Label;
	[SerializeField]
	protected CountWidget CountWidget;

	protected UIButton mButton;

	public UIButton Button
	{
		// The button is looked up on first access and cached; RequireComponent ensures a UIButton
		// is present.
		get { return mButton ?? (mButton = GetComponent<UIButton>()); }
	}

	public ICountWidget Count 
	{
		get { return CountWidget; }
	}

	public string LabelText
	{
		get { return Label.text; }
		set { Label.text = value; }
	}

	public virtual List<EventDelegate> onClick
	{
		get
		{
			return Button.onClick;
		}
	}
}
