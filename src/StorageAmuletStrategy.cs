/*
 * Lists the amulets in forge storage, merged by identity, and hands a chosen one to a picker. The
 * strategy subscribes to storage ModelChanged when constructed. On each GetItems, ClearEvents
 * first removes the mediator's RefreshViewNextUpdate from all storage items, and then every listed
 * amulet subscribes it again, so repeated rebuilds do not stack handlers. Results pass through the
 * element filter, the optional item filter and SortAmulets; Dispose removes both kinds of
 * subscription.
 */
using System.Collections.Generic;
using System.Linq;

public class StorageAmuletStrategy : BaseArmoryStrategy
{
	private DialogCloakRoomMediator mDialogCloakRoom = null;

	public StorageAmuletStrategy(IDataCenter _dataCenter,
	                             DialogArmoryMediatorBase _dialogArmoryMediator,
	                             ForgeMapObjectModel _forge,
	                             ForgeItemPicker _picker = null,
	                             ForgeItemFilter _filter = null)
		: base(_dataCenter, _dialogArmoryMediator, _forge, _picker, _filter)
	{
		_dataCenter.ForgeStorage.ModelChanged += OnItemsChanged;
	}

	public override ForgeItemData[] GetItems()
	{
		ClearEvents();
		var availableStorageItems = mDataCenter.ForgeStorage.Items;

		var availableStorageAmulets = new List<ForgeAmuletItemData>();
		foreach (var iter in availableStorageItems.Keys)
		{
			var amuletModel = availableStorageItems[iter] as AmuletModel;
			if (amuletModel == null)
			{
				continue;
			}
			var amuletDefinition = mDataCenter.Definitions.Amulets.GetAmulet(amuletModel.TypeId);
			// Unlike the armor lists, this element filter reads the definition's Elements rather
			// than the model's.
			if (mFilter > 0 && (amuletDefinition.Elements & mFilter) == 0)
				continue; //фильтруем

			var item = new StoreAmuletData();
			item.Model = amuletModel;
			item.Definition = amuletDefinition;
			// Every amulet gets the refresh handler, merged duplicates included, and ClearEvents
			// removes them all on the next rebuild.
			item.Model.ModelUpdated += mDialogArmoryMediator.RefreshViewNextUpdate;
			item.Model = amuletModel;
			item.PrefabName = "StoreAmuletScrollInfo";
			// An identical amulet that is already listed only collects this ItemId, so one row
			// stands for several copies.
			var itemIfExist = availableStorageAmulets.Find(item1 => (item1 as StoreAmuletData).Model.IsIdentical(amuletModel));
			if (itemIfExist != null)
			{
				(itemIfExist as StoreAmuletData).AddItemId(amuletModel.ItemId);
			}
			else
			{
				item.AddItemId(amuletModel.ItemId);
				availableStorageAmulets.Add(item);
			}
		}
		if (mItemFilter != null)
		{
			var filteredCAD = new List<ForgeAmuletItemData>();
			foreach (var item in availableStorageAmulets)
			{
				if (mItemFilter.StoreAmuletFilter(item as StoreAmuletData))
					filteredCAD.Add(item);
			}
			return SortAmulets(filteredCAD);
		}
		return SortAmulets(availableStorageAmulets);
	}

	/// <summary>
	/// Sorts a copy of the list. Amulets attached to an armor (ArmorId set) come first and tie with
	/// each other. The rest are ordered by rarity descending, then by the position of their first
	/// element bit in ElementsTable, then by name ascending.
	/// </summary>
	public override ForgeAmuletItemData[] SortAmulets(List<ForgeAmuletItemData> dataList)
	{
		var sortedAmulets = dataList.ToArray();
		var L_R = -1;
		var R_L = -L_R;
		System.Array.Sort(sortedAmulets, (a, b) =>
		{
			// Entries that are not StoreAmuletData count as having no ArmorId.
			var aArmorId = (a is StoreAmuletData) ?
				((a as StoreAmuletData).Model as AmuletModel).ArmorId : null;
			var bArmorId = (b is StoreAmuletData) ?
				((b as StoreAmuletData).Model as AmuletModel).ArmorId : null;

			var aRarity = (int) a.Definition.Rarity;
			var bRarity = (int) b.Definition.Rarity;
			var elementA = ToolHelper.GetFirstBit(a.Definition.Elements);
			var elementB = ToolHelper.GetFirstBit(b.Definition.Elements);
			var aIndex = mDataCenter.Definitions.ElementsTable.Elements.IndexOf(mDataCenter.Definitions.ElementsTable
				.Elements.FirstOrDefault(_elem => _elem.BitMask == elementA));
			var bIndex = mDataCenter.Definitions.ElementsTable.Elements.IndexOf(mDataCenter.Definitions.ElementsTable
				.Elements.FirstOrDefault(_elem => _elem.BitMask == elementB));
			var aInArmor = ((a.Model as AmuletModel).ArmorId != null);
			var bInArmor = ((b.Model as AmuletModel).ArmorId != null);
			var aName = a.Definition.Name;
			var bName = b.Definition.Name;

			// For example, comparing an attached amulet with a loose one returns -1, which puts
			// the attached one first regardless of rarity.
			if (aArmorId != null && bArmorId != null)
				return 0;
			if (aArmorId != null && bArmorId == null)
				return L_R;
			if (aArmorId == null && bArmorId != null)
				return R_L;

			var rarityComparison = -aRarity.CompareTo(bRarity);
			var elememtsComparison = aIndex
				.CompareTo(bIndex);
			var inArmorComparison = (-aInArmor.CompareTo(bInArmor));
			var nameComparison = aName.CompareTo(bName);
			if (rarityComparison == 0)
			{
				if (elememtsComparison == 0)
				{
					if (inArmorComparison == 0)
						return nameComparison;
					return inArmorComparison;
				}
				return elememtsComparison;
			}
			return rarityComparison;
		});
		return sortedAmulets;
	}

	public override void OnItemAction(ForgeItemData item)
	{
		// Nothing happens without a picker. With one, the dialog closes only when the picker
		// returns true.
		if (mPicker != null && mPicker.StoreAmuletPicker(item as StoreAmuletData))
		{
			mDialogArmoryMediator.Close();
		}
	}

	/// <summary>
	/// Removing a handler that was never added does nothing for a C# event, so clearing it across
	/// all storage items also covers items that are not amulets.
	/// </summary>
	void ClearEvents()
	{
		var availableStorageItems = mDataCenter.ForgeStorage.Items;
		foreach (var iter in availableStorageItems.Keys)
		{
			var item = availableStorageItems[iter];
			item.ModelUpdated -= mDialogArmoryMediator.RefreshViewNextUpdate;
		}
	}

	public override void Dispose()
	{
		mDataCenter.ForgeStorage.ModelChanged -= OnItemsChanged;
		ClearEvents();
	}
}
