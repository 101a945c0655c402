/*
 * Drives the map panel of a training center object. It wires one train button and keeps that
 * button and the inherited speed-up button in step with the model's state. Clicks are routed by
 * state. mGameObject stays null until Init runs, and UpdateElements does nothing while it is null,
 * so a refresh before Init has no effect. A click in the learning state reopens the trainer flow
 * for the dragon being trained. In the completed state it shows the learned-skill dialog and sends
 * the finish command, and in any other state it opens dragon selection; every path then closes the
 * panel.
 */
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(RunPlatform.All, typeof(DLFScreenMapTrainingCenterMediator), "DLFScreenMapTrainingCenter")]
public class DLFScreenMapTrainingCenterMediator : ScreenMapObjectMediator
{
	#region UI
	[SerializeField]
	private LabeledButton mTrainButton;
	#endregion

	private GameObject mGameObject;

	private DLFTrainingCenterMapObjectModel Model
	{
		get
		{
			return mMapObjectModel as DLFTrainingCenterMapObjectModel;
		}
	}
	
	public override void Init(IMapObjectView mapObjectView)
	{
		// Set before the base Init, so refreshes from then on pass the null guard in
		// UpdateElements.
		mGameObject = gameObject;

		base.Init(mapObjectView);

		InitButton(mTrainButton, "dlf_map_screen_training_center_open_button", OnTrainingClick);

		UpdateElements();

		ProcessingLocaleKey = "dlf_training_center_skill_speed_up_confirmation";
	}

	protected override void UpdateElements()
	{
		if(mGameObject == null)
		{
			return;
		}

		CheckTrainingButton();
		CheckSpeedUpButton();
		Redraw();
	}

	protected override void SpeedUpLogging(int speedUpPrice, string typeId)
	{
		// Looks up the skill whose SkillId equals the one being learned. When none matches,
		// FirstOrDefault yields a default pair whose Value is null, and the base logging runs
		// instead.
		var item = Locator.Def.DLFSkillsDefinition.Skills
			.FirstOrDefault(skill => string.Equals(skill.Value.SkillId, Model.LearnItemId)).Value;

		if (item != null)
		{
			UserEventLog.LogEvent(UserEventType.Fight_speed_up, speedUpPrice, item.SkillName, "real_cost");
		}
		else
		{
			base.SpeedUpLogging(speedUpPrice, typeId);
		}
	}

	private void CheckTrainingButton()
	{
		var isTrainingFinished = mMapObjectModel.StateId == TrainingCenterState.LEARNING_COMPLETED_STATE;

		// The label switches to the finish text only in the completed state; all other states keep
		// the open text.
		mTrainButton.Label.text = isTrainingFinished ? Locale.Instance.GetString("dlf_training_center_finish_training") : Locale.Instance.GetString("dlf_map_screen_training_center_open_button");

		// State ids are compared numerically, so the button shows in IDLE_STATE and every state
		// with a higher id.
		NGUITools.SetActive(mTrainButton.gameObject, Model.StateId >= TrainingCenterState.IDLE_STATE);
	}

	protected override void CheckSpeedUpButton()
	{
		if (mSpeedUpButton != null)
		{
			NGUITools.SetActive(mSpeedUpButton.gameObject, CanSpeedUp());
		}
	}

	private bool CanSpeedUp()
	{
		return mMapObjectModel.StateId == TrainingCenterState.LEARNING_STATE;
	}

	private void OnTrainingClick()
	{
		var launcher = new TrainingCenterScreenLauncher(Model, _container);
		var funnelType = new FunnelEventType(FunnelObject.Training, "open_training");
		UserEventLog.LogEvent(UserEventType.Funnel, 1, funnelType);

		// For a training already running, the launcher is handed the battle dragon whose ItemId
		// matches the trained dragon; it may be null if no dragon matches.
		if (mMapObjectModel.StateId == TrainingCenterState.LEARNING_STATE)
		{
			var dragon = DataCenter.ModelsPool.BattleDragons.FirstOrDefault(x => x.ItemId == Model.TrainedDragonId);
			launcher.OnDragonSelected(dragon);
		}
		else if (mMapObjectModel.StateId == TrainingCenterState.LEARNING_COMPLETED_STATE)
		{
			GuiManager.I.ShowDialog<DLFScreenTrainingStudySkillMediator>().Init(Model.TrainedDragonId, Model.LearnItemId, Model.ReplaceItemId);
			DLFSharedLogicCommands.FinishDragonTraining(mView.ViewId);
		}
		else
		{
			GuiManager.I.ShowDialog<DLFDialogTrainingSelectDragonMeditor>().Init(launcher);
		}

		Close();
	}
}
