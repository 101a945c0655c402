/*
 * Lists the armors in forge storage that can go on a given dragon, and puts the chosen one on it.
 * GetItems merges identical ArmorModels into one StoreArmorData that holds all their item ids, and
 * keeps only craftable definitions. It marks element mismatches with a DisableReason and sorts
 * with the inherited StorageArmoryStrategy ordering. OnItemAction sends the wear command and
 * closes the dialog.
 */
using System.Collections.Generic;

public class PickArmorArmoryStrategy : StorageArmoryStrategy
{
	public const string DRAGON_AND_ARMOR_ELEMENTS_MISMATCHED = "dragon_and_armor_elements_mismatched";
	DragonObjectModel mDragon;

	public PickArmorArmoryStrategy(IDataCenter mDataCenter,
	                               DialogArmoryMediatorBase _dialogArmoryMediator,
	                               ForgeMapObjectModel _forge,
	                               DragonObjectModel _dragon) :
		base(mDataCenter, _dialogArmoryMediator, _forge)
	{
		mDragon = _dragon;
	}

	public override ForgeItemData[] GetItems()
	{
		var availableStorageItems = mDataCenter.ForgeStorage.Items;

		var availableStorageArmors = new List<ForgeArmorItemData>();
		foreach (var key in availableStorageItems.Keys)
		{
			var armorModel = availableStorageItems[key] as ArmorModel;
			if (armorModel == null)
			{
				continue; //только доспехи!! не фильтруется
			}
			var armorDefinition = mDataCenter.Definitions.Armors.GetArmor(armorModel.TypeId);

			if (mFilter > 0 && (armorModel.Elements & mFilter) == 0)
				continue; //фильтруем

			var item = new StoreArmorData();
			item.Model = armorModel;
			item.Definition = armorDefinition;
			// An armor that shares no element bit with the dragon stays listed but disabled,
			// showing the localized mismatch text.
			if ((armorModel.Elements & mDragon.Definition.ElementTypes) == 0)
			{
				item.DisableReason =
					Locale.Get(DRAGON_AND_ARMOR_ELEMENTS_MISMATCHED);
			}
			item.Model = armorModel;
			item.PrefabName = "StoreArmorScrollInfo";
			// Duplicates are merged: the first identical armor becomes the listed entry, and later
			// copies only add their ItemId to it.
			var aidIfExist = availableStorageArmors.Find(item1 => ((item1 as StoreArmorData).Model as ArmorModel).IsIdentical(armorModel));
			if (mDataCenter.CraftableArmors.IsArmorCraftable(armorDefinition))
			{
				if (aidIfExist != null)
				{
					(aidIfExist as StoreArmorData).AddItemId(armorModel.ItemId);
				}
				else
				{
					item.AddItemId(armorModel.ItemId);
					availableStorageArmors.Add(item);
				}
			}
		}

		return SortArmors(availableStorageArmors);
	}

	public override void OnItemAction(ForgeItemData item)
	{
		// item.Model holds the first armor merged into the entry, so that armor's ItemId is the
		// one worn.
		SharedLogicCommands.WearArmor(mDragon.ItemId, item.Model.ItemId);
		mDialogArmoryMediator.Close();
	}
}
