/*
 * Drives the on-map panel for a selected obstacle. Init picks the remove button's label and click
 * handler from the model's concrete type. UpdateElements then shows the remove button only while
 * the obstacle is idle, and the speed-up button only while it is busy and can be sped up. A remove
 * click passes through checks on player level, essence resources and affordable currency, and a
 * paid or confirmed clean ends in ViewModel.CleanObstacle. State changes either refresh the
 * buttons or, from the award-waiting state onward, return to the main screen.
 */
using System;
using UnityEngine;
using Garsatia;
using Garsatia.Gui;
using Garsatia.Core.Config;


[PlatformSpecificView(RunPlatform.All, typeof(ScreenObstacleMediator), "ScreenObstacle")]
public class ScreenObstacleMediator : ScreenMapObjectMediator
{
	[SerializeField]
	private LabeledButton mRemoveButton;
	[SerializeField]
	private UISprite mIconRemove;
	[SerializeField]
	private UISprite mIconChestRemove;
	public override void Init (IMapObjectView mapObjectView)
	{
		base.Init (mapObjectView);
		// The quest type is tested first, so a model that matches both type checks gets the quest
		// handler rather than the dragon one.
		if (mMapObjectModel is DragonQuestObstacleMapObjectModel) {
			InitButton (mRemoveButton, "open_button", OnRemoveQuestObstacleClick);
		}
		else if (mMapObjectModel is DragonObstacleMapObjectModel) {
			// Ruin definitions relabel the same button to start building instead of removing, but
			// the click still goes to the dragon handler.
			string Key= mMapObjectModel.Definition.IsRuin ? "start_build_ruin" : "remove_button";
			InitButton (mRemoveButton, Key, OnRemoveDragonObstacleClick);			
		}
		else {
			InitButton (mRemoveButton, "remove_button", OnRemoveObstacleClick);
		}

		// Locale key kept on the base panel for the in-progress state: dragon quests get their own
		// wording and every other obstacle gets the cleaning wording.
		ProcessingLocaleKey = (mMapObjectModel is DragonQuestObstacleMapObjectModel) ? "speed_up_dragon_quest" : "speed_up_cleaning" ;
		UpdateElements ();
	}

	protected override void UpdateElements()
	{
		CheckRemoveButton ();
		CheckSpeedUpButton ();

		Redraw();
		SetTimerVisible(true);
	}

	private void CheckRemoveButton ()
	{
		// Remove is offered only in the Idle state, while CheckSpeedUpButton requires a non-Idle
		// state, so these two buttons are never active together.
		NGUITools.SetActive (mRemoveButton.gameObject, mMapObjectModel.StateId == (int)ObstacleItemState.Idle);

		bool questVisible = mMapObjectModel is DragonQuestObstacleMapObjectModel;
		// Quest obstacles swap the plain remove icon for the chest icon.
		NGUITools.SetActive (mIconRemove.gameObject, !questVisible);
		NGUITools.SetActive (mIconChestRemove.gameObject, questVisible);
	}

	protected override void CheckSpeedUpButton ()
	{
		NGUITools.SetActive (mSpeedUpButton.gameObject, mMapObjectModel.StateId != (int)ObstacleItemState.Idle && mMapObjectModel.CanSpeedUpState());
	}

	private void OnRemoveQuestObstacleClick ()
	{
        var dialog = GuiManager.I.ShowDialog<DialogDragonTaskMediator> (this);
		dialog.Init (mMapObjectModel as DragonQuestObstacleMapObjectModel);
	}

    private void OnRemoveObstacleClick () 
	{
		var def = mMapObjectModel.Definition as ObstacleDefinition;

		// Read once before branching so the affordability check and the confirm dialog quote the
		// same cost.
		GameCurrency requirement = def.CleanCost.Cost;

		// Level gate: with MinAvailableLevel 10 and player level 9, only an informational OK
		// dialog appears and nothing is charged. A definition with no Restrictions skips the gate.
		if (def.Restrictions != null && def.Restrictions.MinAvailableLevel > DataCenter.PlayerModel.Level) {
			string title = Locale.Instance.GetString ("clean_title");
			string message = string.Format (Locale.Instance.GetString ("clean_obstacle_need_level"), def.Restrictions.MinAvailableLevel, def.Name);;
			var yesNoDialog = GuiManager.I.ShowDialog<DialogYesNoMediator> (this);

            yesNoDialog.InitOK(title, message, "close");
		}
		else if (!def.CleanCost.Resources.IsEmpty)
		{
			// An essence resource cost goes through the purchase dialog, and RemoveObstacle runs
			// only when that dialog raises OnBuySuccess.
			var buyDialog = GuiManager.I.ShowDialog<DialogBuyForEssencesMediator> (this);
			buyDialog.OnBuySuccess += RemoveObstacle;
			buyDialog.Init(def);
        }
		else if (!DataCenter.PlayerModel.CanBuy (requirement)) {
			ShowNotEnoughCurrencyDialog (requirement);
		} 
		else {
			// The player can afford the cost, so the confirm dialog shows it and calls
			// RemoveObstacle on yes.
			ShowConfirmDialog("clean_title", "clean_dialog_1", "clean_dialog_2", requirement, RemoveObstacle);
		}
	}

	private void OnRemoveDragonObstacleClick () 
	{
		MapObjectDefinition def = mMapObjectModel.Definition;

		if (def.Restrictions != null && def.Restrictions.MinAvailableLevel > DataCenter.PlayerModel.Level) {
			string title = Locale.Instance.GetString ("clean_title");
			string message = string.Format (Locale.Instance.GetString ("clean_obstacle_need_level"), def.Restrictions.MinAvailableLevel, def.Name);;
			var yesNoDialog = GuiManager.I.ShowDialog<DialogYesNoMediator> (this);

            yesNoDialog.InitOK(title, message, "close");
		}
		else {
			// Dragon obstacles are not charged here; the dragon selection dialog takes over the
			// clean.
			var dialog = GuiManager.I.ShowDialog<DialogObstacleCleanDragonSelectionMediator> (this);
			dialog.Init (mMapObjectModel as DragonObstacleMapObjectModel);
		}

	}

	/// <summary>
	/// Parameterless form that fits the Action and buy-success callbacks; it always passes false
	/// for cleanFirRealBalance.
	/// </summary>
	private void RemoveObstacle()
	{
		RemoveObstacle(false);
	}
	
	private void RemoveObstacle(bool cleanFirRealBalance)
	{
		ViewModel.CleanObstacle(mMapObjectModel, cleanFirRealBalance);
	}
	
	// нет необходимого количества ресурса
	private void ShowNotEnoughCurrencyDialog(GameCurrency currency)
	{	
		// gameBalance или realBalance
		var costName = currency.Get("real_balance") > 0 ? "real_balance" : "game_balance";

		// Confirm opens the market on the balance the cost uses: any real_balance amount above
		// zero picks real_balance, anything else picks game_balance. Cancel closes this panel.
		var dialog = MarketController.CreateYesNoDialog(()=>OnConfirmBuyResources(costName), OnCancel);
        dialog.InitNotEnoughResource(currency, string.Empty);

	}

	private void ShowConfirmDialog (string titleKey, string textKey, string text2Key, GameCurrency currency, Action confirmHandler)
	{
		string title = Locale.Instance.GetString(titleKey);
		string text = Locale.Instance.GetString(textKey);
		string text2 = Locale.Instance.GetString(text2Key);

		var dialog = MarketController.CreateYesNoDialog(confirmHandler, OnCancel);
		dialog.InitYesNo(title, text, text2, currency, null, false);
	}

	private void OnConfirmBuyResources(string costType)
	{
		var coinsMarket = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
		coinsMarket.Init(MarketCategories.Treasures, costType);
	}

	private void OnCancel()
	{
		GuiManager.I.Screen.CloseScreen (this);
	}

	/// <summary>
	/// при готовности - показывает главный экран
	/// </summary>
	protected override void OnStateChanged (ObjectModelEvent e)
	{
		// A state at or past AwaitingAwardClick means the clean is over, so the panel leaves for
		// the main screen and clears the tool target instead of redrawing.
		if (mMapObjectModel.StateId >= (int)ObstacleItemState.AwaitingAwardClick)
		{
			GuiManager.I.Screen.ShowMainScreen();
			ToolManager.ResetTarget();
		}
		else
		{
			UpdateElements();
		}
	}

}
