/*
 * Shows a tutorial hint in a dialog whose panel depth is raised to at least 1000 every frame.
 * Offset shifts the background sprite's anchors, and SetText changes the hint and forces a
 * relayout.
 */
using Assets.Scripts.Gui.Dialog.Quest;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogTutorialInfoMediator), "DialogTutorialInfo")]
public class DialogTutorialInfoMediator : ViewBase
{
	[SerializeField]
	private UILabel HintLabel;

	private UIPanel mPanel;

	private void Awake()
	{
		mPanel = base.gameObject.GetComponent<UIPanel>();
	}

	public override ViewType ViewType => ViewType.Dialog;

	private void Update()
	{
		base.Update();
		if (mPanel.depth < 1000)
		{
			NGUITools.AdjustDepth(base.gameObject, 1000);
		}
	}

	public Vector2 Offset
	{
		set
		{
			// Each set adds to the first child sprite's anchors, with x and y truncated to int;
			// setting (10.7, -4) twice moves them by 20 horizontally and -8 vertically.
			UISprite sprite = GetComponentInChildren<UISprite>();
			sprite.topAnchor.absolute += (int)value.y;
			sprite.bottomAnchor.absolute += (int)value.y;
			sprite.leftAnchor.absolute += (int)value.x;
			sprite.rightAnchor.absolute += (int)value.x;
		}
	}

	public void SetText(string _text)
	{
		HintLabel.text = _text;
		GetComponent<LayoutForcer>().Invalidate(2);
	}
}
