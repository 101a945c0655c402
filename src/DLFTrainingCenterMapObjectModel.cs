/*
 * Models a training center holding one trained dragon plus the replace, learn and slot ids of the
 * skill being trained. Values come from the initial hash in Parse and from four-part context
 * events naming one field. The trained dragon is stored as the single entry of the inherited
 * DragonsId list, so base blocking and active-dragon lookup apply to it.
 */
using System.Linq;
using Tools;

public class DLFTrainingCenterMapObjectModel : DragonLocationModel
{
	private const string TRAINED_DRAGON_ID = "trained_dragon_id";
	private const string REPLACE_SKILL_ID = "replace_item_id";
	private const string LEARN_SKILL_ID = "learn_item_id";
	private const string SLOT_ID = "slot_id";

	/// <summary>
	/// Each id stays -1 until set by a hash or an event.
	/// </summary>
	private int mReplaceItemId = -1;
	private int mLearnItemId = -1;
	private int mSlotId = -1;

	public DLFTrainingCenterMapObjectModel(MapObjectDefinition definition, IServiceContainer container, AJSValue hash)
		: base(definition, container, hash)
	{
	}
	
	public int TrainedDragonId
	{
		get
		{
			// Returns -1 while no dragon is held.
			return DragonsId.Any() ? DragonsId.First() : -1;
		}
	}

	public int ReplaceItemId
	{
		get
		{
			return mReplaceItemId;
		}
	}

	public int LearnItemId
	{
		get
		{
			return mLearnItemId;
		}
	}

	public int SlotId
	{
		get
		{
			return mSlotId;
		}
	}

	public override void Parse(AJSValue hash)
	{
		base.Parse(hash);

		
		// Replaces any ids left by base parsing with just the trained dragon.
		if (hash.HasProperty(TRAINED_DRAGON_ID))
		{
			var dragonId = hash[TRAINED_DRAGON_ID].AsInt;
			DragonsId.Clear();
			DragonsId.Add(dragonId);
		}

		if (hash.HasProperty(REPLACE_SKILL_ID))
		{
			mReplaceItemId = hash[REPLACE_SKILL_ID].AsInt;
		}

		if (hash.HasProperty(LEARN_SKILL_ID))
		{
			mLearnItemId = hash[LEARN_SKILL_ID].AsInt;
		}

		if (hash.HasProperty(SLOT_ID))
		{
			mSlotId = hash[SLOT_ID].AsInt;
		}
	}
	
	public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
	{
		base.HandleContextEvent(splitPropertyName, propertyValue);
		if (splitPropertyName.Length == 4)
		{
			// Unlike the base dragons_id event, this update changes the list in place and neither
			// raises OnDragonsIdChange nor reports a newly placed dragon.
			if (splitPropertyName[3] == TRAINED_DRAGON_ID)
			{
				var dragonId = propertyValue.AsInt;
				DragonsId.Clear();
				DragonsId.Add(dragonId);
			}

			if (splitPropertyName[3] == REPLACE_SKILL_ID)
			{
				mReplaceItemId = propertyValue.AsInt;
			}

			if (splitPropertyName[3] == LEARN_SKILL_ID)
			{
				mLearnItemId = propertyValue.AsInt;
			}

			if (splitPropertyName[3] == SLOT_ID)
			{
				mSlotId = propertyValue.AsInt;
			}
		}
	}
	
	
}
