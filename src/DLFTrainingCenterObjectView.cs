/*
 * Map view of a training center: when training is completed, tapping finishes the dragon's
 * training and opens the skill study dialog; otherwise it opens the training center screen. A
 * placed dragon's creature is parented to the first child of the instance's "Locations" object,
 * reset to the local origin, set walking and shown, and that object's animation is played if it
 * has one.
 */
using System;
using UnityEngine;

public class DLFTrainingCenterObjectView : DragonLocationView<DLFTrainingCenterMapObjectModel>
{
	public DLFTrainingCenterObjectView(DLFTrainingCenterMapObjectModel model,
		IServiceContainer container) : base(model, container)
	{}

	public override void ShowScreen()
	{
		if (Model.StateId == TrainingCenterState.LEARNING_COMPLETED_STATE)
		{
			DLFSharedLogicCommands.FinishDragonTraining(ViewId);

			var curModel = Model;
			GuiManager.I.ShowDialog<DLFScreenTrainingStudySkillMediator>().Init(curModel.TrainedDragonId,curModel.LearnItemId,curModel.ReplaceItemId);
		}
		else
		{
			GuiManager.I.ShowScreen<DLFScreenMapTrainingCenterMediator>().Init(this);
		}
	}

	public override void SetDragon(DragonObjectView dragon)
	{
		WhenInstantiated(()=>
		{
			if (dragon.Creature != null)
				SetCreature(dragon.Creature);			
		});
	}

	public void SetCreature(Creature creature)
	{
		if (creature == null)
			throw new ArgumentNullException("Creature cannot be null");

		var locationObject = GameInstance.transform.FindChild("Locations");

		if (locationObject == null)
		{
			throw new Exception("No location in training center");
		}

		// Only the first child of Locations is used as the slot.
		creature.transform.parent = locationObject.GetChild(0);
		creature.transform.localPosition = Vector3.zero;
		creature.transform.localRotation = Quaternion.identity;

		creature.RemoveZone();

		creature.SetState(Creature.MoveState.WALK);
		creature.gameObject.SetActive(true);

		if (locationObject.GetComponent<Animation>() != null)
		{
			locationObject.GetComponent<Animation>().Play();
		}
		else
		{
			DebugLogs.D.LogError("Common", string.Format("'{0}' hasn't attached animation", GameInstance.name));
		}
	}
}
