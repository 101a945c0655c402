/*
 * A static dialog whose only behaviour is closing when the cross button is clicked, after the base
 * creation logic has run.
 */
using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogRarityTypesMediator), ViewName.DialogRarityTypes)]
public class DialogRarityTypesMediator: ViewBase
{
	[SerializeField]
	private UIButton CrossCloseButton;

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}

	public override void OnCreate()
	{
		base.OnCreate();
		Events.Map(CrossCloseButton.onClick, Close);
	}
}
