/*
 * Shows a screen-type view that closes itself when either of its two close buttons is clicked;
 * Awake maps both buttons to the same handler.
 */
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DLFScreenLoserMediator), "DLFScreenLoser")]
public class DLFScreenLoserMediator : ViewBase
{
	[SerializeField]
	private UIButton mButtonClose;

	[SerializeField]
	private UIButton mCrossButtonClose;

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Screen;
		}
	}

	private void Awake()
	{
		base.Events.Map(mButtonClose.onClick, OnButtonCloseClick);
		base.Events.Map(mCrossButtonClose.onClick, OnButtonCloseClick);
	}

	private void OnButtonCloseClick()
	{
		Close();
	}
}
