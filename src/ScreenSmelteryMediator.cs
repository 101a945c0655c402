/*
 * Panel for a smeltery map object that offers fusion, glamor and incrustation buttons, each of
 * which opens its own dialog. Fusion first checks a feature flag in the common definitions, and
 * while that flag is off it shows a notice instead.
 */
using UnityEngine;
using Garsatia;
using Garsatia.Core.Config;
using Garsatia.Gui;

[PlatformSpecificView(RunPlatform.All, typeof(ScreenSmelteryMediator), "ScreenSmeltery")]

public class ScreenSmelteryMediator : ScreenMapObjectMediator
{
    [SerializeField]
	private LabeledButton mMergeButton;
	[SerializeField]
	private LabeledButton mAugmentButton;
	[SerializeField]
	private LabeledButton mInstallAmuletButton;

	/// <summary>
	/// Kept from Init for the merge dialog, which takes the view rather than the model.
	/// </summary>
	private IMapObjectView mMapObjectView;

	public override void Init (IMapObjectView mapObjectView)
	{
		base.Init (mapObjectView);

        InitButton(mMergeButton, "smeltery_screen_fusion_button", OnMergeButtonClick);
        InitButton(mAugmentButton, "smeltery_screen_glamor_button", OnAugmentButtonClick);
		InitButton(mInstallAmuletButton, "smeltery_screen_incrustation_button", OnIncrustationClick);

		UpdateElements();
		mMapObjectModel.OnStateIdChanged += OnStateChanged;

		mMapObjectView = mapObjectView;

		UpdateElements ();
	}

	protected override void UpdateElements()
	{
		CheckUpgradeButton ();
		CheckSpeedUpButton ();
		
		Redraw();
	}
	
	void OnCollectClick ()
	{
	}
	
	private void OnStateChanged(ObjectModelStateChangedEvent obj)
	{
	}

	void OnIncrustationClick()
	{
		var dialog = GuiManager.I.ShowDialog<DialogAmuletInsertMediator>();
        dialog.InitEmpty();

    }


    void OnAugmentButtonClick()
	{
		var dialog = GuiManager.I.ShowDialog<DialogSmelteryAugmentMediator>();
		
		// The as cast yields null when the model is not a SmelteryMapObjectModel.
		dialog.Init(this.mMapObjectModel as SmelteryMapObjectModel);
    }

	void OnMergeButtonClick()
	{
		// Returns after showing the notice, so the merge dialog never opens while the flag is
		// false.
		if(this.DataCenter.Definitions.DLFCommonDefinition.ArmorMergeEnabled == false)
		{
			var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
			dialog.InitOK(Locale.Get("conflict_text"), Locale.Get("feature_will_be_available_in_next_update"), "close", false);
			return;
		}
		var dialog1 = GuiManager.I.ShowDialog<DialogSmelteryMergeMediator>();
		dialog1.Init(mMapObjectView);
	}

}
