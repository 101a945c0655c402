/*
 * Lists the armors in forge storage and sends a chosen one either to a picker or to a flow for
 * fitting it on a dragon. GetItems clears old ModelUpdated handlers and merges identical
 * ArmorModels into one StoreArmorData that holds all their item ids. Each entry subscribes to the
 * mediator's refresh, and the list then passes through the element mask, the optional item filter
 * and SortArmors, which PickArmorArmoryStrategy also inherits. Construction subscribes to storage
 * ModelChanged, and Dispose removes that and the per-item handlers.
 */
using System.Collections.Generic;
using System.Linq;

public class StorageArmoryStrategy : BaseArmoryStrategy
{
	private DialogCloakRoomMediator _mDialogCloakRoom = null;

	public StorageArmoryStrategy(IDataCenter _dataCenter,
	                             DialogArmoryMediatorBase _dialogArmoryMediator,
	                             ForgeMapObjectModel _forge, ForgeItemPicker _picker = null, ForgeItemFilter _filter = null)
		: base(_dataCenter, _dialogArmoryMediator, _forge, _picker, _filter)
	{
		_dataCenter.ForgeStorage.ModelChanged += OnItemsChanged;
	}

	public override ForgeItemData[] GetItems()
	{
		ClearEvents();
		var availableStorageItems = mDataCenter.ForgeStorage.Items;

		var availableStorageArmors = new List<ForgeArmorItemData>();
		foreach (var iter in availableStorageItems.Keys)
		{
			var armorModel = availableStorageItems[iter] as ArmorModel;
			if (armorModel == null)
			{
				continue; //только доспехи!! не фильтруется
			}
			var armorDefinition = mDataCenter.Definitions.Armors.GetArmor(armorModel.TypeId);

			// The element filter reads the model's Elements: a positive mask keeps only armors
			// that share a bit with it.
			if (mFilter > 0 && (armorModel.Elements & mFilter) == 0)
				continue; //фильтруем

			var item = new StoreArmorData();
			item.Model = armorModel;
			item.Definition = armorDefinition;
			item.Model.ModelUpdated += mDialogArmoryMediator.RefreshViewNextUpdate;
			item.Model = armorModel;
			item.PrefabName = "StoreArmorScrollInfo";
			// Because entries are merged by IsIdentical, the list length counts distinct armors,
			// not copies.
			var itemIfExist = availableStorageArmors.Find(item1 => ((item1 as StoreArmorData).Model as ArmorModel).IsIdentical(armorModel));
			if (itemIfExist != null)
			{
				(itemIfExist as StoreArmorData).AddItemId(armorModel.ItemId);
			}
			else
			{
				item.AddItemId(armorModel.ItemId);
				availableStorageArmors.Add(item);
			}
		}
		if (mItemFilter != null)
		{
			var filteredCAD =
				availableStorageArmors.Where((ForgeArmorItemData faid) => mItemFilter.StoreArmorFilter(faid as StoreArmorData)).
					                ToList();
			return SortArmors(filteredCAD);
		}
		return SortArmors(availableStorageArmors);
	}

	/// <summary>
	/// Sorting order: armors worn by a dragon (DragonId set) come first and tie with each other.
	/// Among the rest, entries with an empty DisableReason come before disabled ones, then higher
	/// rarity, then earlier element position in ElementsTable, then higher Level, then name
	/// ascending.
	/// </summary>
	public override ForgeArmorItemData[] SortArmors(List<ForgeArmorItemData> dataList)
	{
		var sortedArmors = dataList.ToArray();
		int L_R = -1;
		int R_L = -L_R;
		System.Array.Sort(sortedArmors, (a, b) =>
		{
			int? aDragonId = null;
			int? bDragonId = null;
			var elementA = 0;
			var elementB = 0;

			// When a is StoreArmorData, b is cast the same way. Any other kind of entry reads the
			// definition's Elements and has no DragonId.
			if (a is StoreArmorData)
			{
				var itemA = (a.Model as ArmorModel);
				var itemB = (b.Model as ArmorModel);
				aDragonId = itemA.DragonId;
				bDragonId = itemB.DragonId;
				elementA = ToolHelper.GetFirstBit(itemA.Elements);
				elementB = ToolHelper.GetFirstBit(itemB.Elements);
			}
			else
			{
				elementA = ToolHelper.GetFirstBit(a.Definition.Elements);
				elementB = ToolHelper.GetFirstBit(b.Definition.Elements);
			}

			var aAccessible = string.IsNullOrEmpty(a.DisableReason);
			var bAccessible = string.IsNullOrEmpty(b.DisableReason);
			// The arguments are reversed so that true sorts first: an accessible a with a disabled
			// b gives -1.
			var accessibleComparison = bAccessible.CompareTo(aAccessible);
			if (aDragonId != null && bDragonId != null)
				return 0;
			if (aDragonId != null)
				return L_R;
			if (bDragonId != null)
				return R_L;

			var aRarity = (int) a.Definition.Rarity;
			var bRarity = (int) b.Definition.Rarity;
			var aIndex = mDataCenter.Definitions.ElementsTable.Elements.IndexOf(mDataCenter.Definitions.ElementsTable
				.Elements.FirstOrDefault(_elem => _elem.BitMask == elementA));
			var bIndex = mDataCenter.Definitions.ElementsTable.Elements.IndexOf(mDataCenter.Definitions.ElementsTable
				.Elements.FirstOrDefault(_elem => _elem.BitMask == elementB));
			var aLvl = (a.Model as ArmorModel).Level;
			var bLvl = (b.Model as ArmorModel).Level;
			var aDragonPresence = ((a.Model as ArmorModel).DragonId != null);
			var bDragonPresence = ((b.Model as ArmorModel).DragonId != null);
			var aName = a.Definition.Name;
			var bName = b.Definition.Name;

			// Negated so that higher rarity comes first: with rarity 3 against 1, CompareTo gives
			// 1, which is negated to -1.
			var rarityComparison = -aRarity.CompareTo(bRarity);
			var elememtsComparison = aIndex
				.CompareTo(bIndex);
			var lvlComparison = (-aLvl.CompareTo(bLvl));
			var dragonPresenceComparison = (-aDragonPresence.CompareTo(bDragonPresence));
			var nameComparison = aName.CompareTo(bName);
			if (accessibleComparison == 0)
			{
				if (rarityComparison == 0)
				{
					if (elememtsComparison == 0)
					{
						if (lvlComparison == 0)
						{
							if (dragonPresenceComparison == 0)
								return nameComparison;
							return dragonPresenceComparison;
						}
						return lvlComparison;
					}
					return elememtsComparison;
				}
				return rarityComparison;
			}
			return accessibleComparison;
		});
		return sortedArmors;
	}

	public override void OnItemAction(ForgeItemData item)
	{
		// The armor's element mask drives both the dragon-ownership check and the default element
		// of the cloak room dialog.
		var element = (((item as StoreArmorData).Model as ArmorModel).Elements);
		if (mPicker != null)
		{
			if (mPicker.StoreArmorPicker(item as StoreArmorData))
			{
				mDialogArmoryMediator.Close();
			}
		}
		else
		{
			// Without a picker, owning a dragon of these elements opens the cloak room for this
			// item. Otherwise, a dialog offers a purchase from the Dragons market with a
			// DragonCanWearArmoMarketFilter.
			if (Locator.GlobalModel.ModelsPool.DoWeOwnDragonsOfElements(element))
				GuiManager.I.ShowDialog<DialogCloakRoomMediator>().Init(item.Model.ItemId, _defaultElement: ToolHelper.GetFirstBit(element));
			else
				DialogYesNoBuyAbsentItem.Init(MarketCategories.Dragons, element, new DragonCanWearArmoMarketFilter());
		}
	}

	/// <summary>
	/// Strips RefreshViewNextUpdate from every storage item, armor or not, before the list is
	/// rebuilt.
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
