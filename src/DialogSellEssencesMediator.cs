/*
 * Shows a one-button dialog whose description text the caller sets. Pressing OK raises OnOk and
 * then closes the dialog, and disposal drops every OnOk subscriber.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DialogSellEssencesMediator), "SellEssencesDialog")]
public class DialogSellEssencesMediator : ViewBase
{
	public const string LOCALE_NO_WAREHOUSE_PLACE = "award_essences_upgrade_willbe_sold";

	[SerializeField]
	private UIButton mOkButton;

	[SerializeField]
	private UILabel mDescription;

	public event System.Action OnOk;

	public override void OnCreate()
	{
		Events.Map(mOkButton.onClick, OnYesClick);
	}

	public void SetDescriptionText(string _text)
	{
		mDescription.text = _text;
	}

	public void OnYesClick()
	{
		OnOk?.Invoke();
		Close();
	}

	public override ViewType ViewType => ViewType.Dialog;

	public override void Close()
	{
		base.Close();
	}

	protected override void OnDispose()
	{
		// Subscribers are cleared before base disposal, so the disposed dialog holds no references
		// to them.
		OnOk = null;
		base.OnDispose();
	}
}
