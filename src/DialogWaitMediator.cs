/*
 * Shows a waiting message whose text Init sets, empty by default; OnBackButton has an empty body,
 * so a back press routed to it does nothing.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogWaitMediator), "DialogWait")]
public class DialogWaitMediator : ViewBase, IBackButtonHandler
{
	[SerializeField]
	private UILabel mLabel;

	public void Init(string text = "")
	{
		mLabel.text = text;
	}

	public override ViewType ViewType => ViewType.Dialog;

	public void OnBackButton()
	{
	}
}
