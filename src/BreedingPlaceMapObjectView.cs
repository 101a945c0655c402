/*
 * Map view of a breeding place that opens the breeding cave screen on tap and, when the model
 * requests a quest hint, also opens the breeding selection dialog built from the model's quest
 * parameters. SetDragon defers placement until the view is instantiated and then uses the habitat
 * that GetScripts took from the instance.
 */
using System;
using UnityEngine;

public class BreedingPlaceMapObjectView : DragonLocationView<BreedingPlaceMapObjectModel>
{
	private Habitat _habitat;

	public BreedingPlaceMapObjectView(BreedingPlaceMapObjectModel model,
		IServiceContainer container) : base(model, container)
	{}

	public override void ShowScreen()
	{
		if (!Initialized)
		{
			return;
		}
		// In state 4 nothing opens, and a pending quest hint stays pending because its flag is
		// only cleared below.
		if (Model.StateId == 4)
		{
			return;
		}
		GuiManager.I.ShowScreen<ScreenBreedingCaveMediator>().Init(this);

		if (Model.NeedQuestHint)
		{
			OnShowFromQuest();
			// Clearing the flag after the dialog opens shows the hint once per request.
			Model.NeedQuestHint = false;
		}
	}

	private void OnShowFromQuest()
	{
		var qp = Model.QuestServiceParams;

		// All three keys are required, and the casts expect exactly int, int array and int.
		object idObj;
		if (!qp.TryGetValue("breedId", out idObj))
		{
			throw new Exception("No breedId for BreedCaveDragonType");
		}
		var id = (int)idObj;

		object showItemIdsObj;
		if (!qp.TryGetValue("showItemId", out showItemIdsObj))
		{
			throw new Exception("No showItemId for BreedCaveDragonType");
		}
		var showItemIds = (int[])showItemIdsObj;

		object elementTypesObj;
		if (!qp.TryGetValue("elementTypes", out elementTypesObj))
		{
			throw new Exception("No elementTypes for BreedCaveDragonType");
		}
		var elementTypes = (int)elementTypesObj;

		GuiManager.I.ShowDialog<DialogBreedingSelectMediator>().Init(id, showItemIds, elementTypes);
	}

	public override void SetDragon(DragonObjectView dragon)
	{
		WhenInstantiated(()=>
		{
			DragonLocationTools.SetDragon(_habitat, dragon);
		});
	}

	protected override void GetScripts(GameObject obj)
	{
		base.GetScripts(obj);

		if (obj == null)
		{
			return;
		}

		_habitat = obj.GetComponentInChildren<Habitat>();
	}
}
