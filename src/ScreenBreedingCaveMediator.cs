/*
 * Runs the map panel of a breeding cave, whose breed button shows only in state 2 and opens the
 * breeding selection dialog for this object. Init wires the button and sets the speed-up
 * confirmation key. It then refreshes the elements and registers the button under
 * BREEDING_BUTTON_ID so tutorial steps can target it.
 */
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(ScreenBreedingCaveMediator), "ScreenBreedingCave")]
public class ScreenBreedingCaveMediator : ScreenMapObjectMediator
{
	private const string BREEDING_BUTTON_ID = "BreedingButton";

	#region UI
	[SerializeField]
	private LabeledButton mBreedingButton;
	#endregion

	public override void Init(IMapObjectView mapObjectView)
	{
		base.Init(mapObjectView);

		InitButton(mBreedingButton, "breed_button", OnBreedingButtonClick);
		ProcessingLocaleKey = "speed_up_breeding";

		UpdateElements();
		RegisterTutorialObject(BREEDING_BUTTON_ID, mBreedingButton.gameObject);
	}

	protected override void UpdateElements()
	{
		CheckBreedingButton();
		CheckUpgradeButton();
		CheckSellButton();
		CheckSpeedUpButton();
		Redraw();

		// The timer is made visible after every refresh, whatever the state.
		SetTimerVisible(true);
	}

	private void CheckBreedingButton()
	{
		NGUITools.SetActive(mBreedingButton.gameObject, mMapObjectModel.StateId == 2);
	}

	private void OnBreedingButtonClick()
	{
		TutorialLogger.Instance.LogEvent("open_breeding_dialog");
		GuiManager.I.ShowDialog<DialogBreedingSelectMediator>(this).Init(mMapObjectModel.ItemId);
	}
}
