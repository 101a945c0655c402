/*
 * Builds the list of armors the player can craft at a forge and handles a click on one. GetItems
 * reads every armor id from the definitions, keeps the armors that are craftable, visible and
 * match the element filter, wraps each in a CraftArmorData, applies the optional item filter and
 * sorts through SortArmors. OnItemAction leads to TryCrafting, which hands the item to the picker
 * and checks storage space, then either opens a purchase dialog or calls SuccessBuy directly.
 * SuccessBuy starts the craft and closes the armory dialog; the state-change subscription it adds
 * is removed in Dispose.
 */
using System.Collections.Generic;
using System.Linq;

public class CraftArmoryStrategy : BaseArmoryStrategy
{
	public CraftArmoryStrategy(IDataCenter mDataCenter,
	                           DialogArmoryMediatorBase _dialogArmoryMediator,
	                           ForgeMapObjectModel _forge,
	                           ForgeItemPicker _picker = null,
	                           ForgeItemFilter _filter = null)
		: base(mDataCenter, _dialogArmoryMediator, _forge, _picker, _filter)
	{
		mForge = _forge;
	}

	public override ForgeItemData[] GetItems()
	{
		var armors = new List<CraftArmorData>();

		var allIds = mDataCenter.Definitions.Armors.ArmorIds.ToArray();
		ArmorDefinition definition = null;
		// Count of all armor ids, added to the Weight of items whose minimum level is above the
		// player's. With 12 ids, a restricted item gets Weight 12 and every other item keeps 0.
		var unavailableToCraftItemsCount = allIds.Length;
		// Nothing in the loop raises this value, so it stays 0 and is the base Weight of every
		// item.
		var maxWeightAvailableToCraft = 0;
		foreach (var iter in allIds)
		{
			definition = mDataCenter.Definitions.Armors.GetArmor(iter);

			if (!mDataCenter.CraftableArmors.IsArmorCraftable(definition))
				continue;
			// An armor whose MinShowLevel is above the player's level is left out entirely. One
			// that is only below UnlockLevel stays listed, but with a DisableReason.
			if (definition.Restrictions != null)
				if (definition.Restrictions.MinShowLevel.HasValue && mDataCenter.PlayerModel.Level < definition.Restrictions.MinShowLevel.Value)
					continue;
			// mFilter is an element bitmask, and a positive value keeps only armors that share at
			// least one bit with it. For example, filter 6 with Elements 2 passes, while filter 6
			// with Elements 8 is skipped.
			if (mFilter > 0 && (definition.Elements & mFilter) == 0)
				continue; //фильтруем

			var item = new CraftArmorData();
			item.ElemtsTable = mDataCenter.Definitions.ElementsTable;
			item.Definition = definition;
			item.PrefabName = "CreateArmorScrollInfo";
			// Real-currency cost of the resources missing for CraftCost. A nonzero value later
			// sends TryCrafting through the purchase dialog and sets the paid flag in SuccessBuy.
			item.CraftPriceInReals = SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(definition.CraftCost);
			item.player = mDataCenter.PlayerModel;
			if (Locator.Player.Level < definition.UnlockLevel)
				item.DisableReason = string.Format(Locale.Instance.GetString("level_need"), definition.UnlockLevel);
			item.Weight = maxWeightAvailableToCraft;
			if (Locator.Def.IsDefMinLevelRestrict(definition) > Locator.Player.Level)
				item.Weight += unavailableToCraftItemsCount;
			armors.Add(item);
		}
		// The optional item filter runs after the element filter and before sorting.
		if (mItemFilter != null)
			armors = armors.Where((CraftArmorData faid) => mItemFilter.CraftArmorFilter(faid)).ToList();
		var refinedList = new List<ForgeArmorItemData>();
		armors.ForEach(refinedList.Add);
		return SortArmors(refinedList);
	}

	bool CheckArmorIsAvailable(ForgeArmorItemData _data)
	{
		return Locator.Def.IsDefMinLevelRestrict(_data.Definition) <= Locator.Player.Level;
	}

	/// <summary>
	/// Splits the list into armors whose minimum level the player meets and the rest. Each group is
	/// sorted with the base ordering, and the available group comes first.
	/// </summary>
	public override ForgeArmorItemData[] SortArmors(List<ForgeArmorItemData> dataList)
	{
		var availableData = dataList.Where(CheckArmorIsAvailable).ToList();
		var unavailableData = dataList.Except(availableData).ToList();
		return base.SortArmors(availableData).Concat(base.SortArmors(unavailableData)).ToArray();
	}

	void TryUpgrade()
	{
		if (MarketController.I.CanUpgrade(mForge))
			MarketController.I.InitUpgrade(mForge, null, Locale.Instance.GetString("upgrade_dialog_forge"), null);
		else
			GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Get("upgrade_unavailable"),
			                                                      Locale.Get("forge_is_max_level"),
			                                                      "close",
			                                                      false);
	}

	void TryCrafting(CraftArmorData _item)
	{
		if (mPicker != null) //выбрали для покупки
			mPicker.CraftArmorPicker(_item);
		// A full storage ends crafting here, and both branches return before any purchase. One
		// branch calls the mediator's static TryUpgrade at once; the other calls it only after the
		// player confirms a yes/no dialog.
		if (Locator.GlobalModel.ForgeStorage.IsFull()) //если кладовка переполнена...
		{
			if (!mForge.Definition.Upgradable)
			{
				DialogArmoryMediatorBase.TryUpgrade();
				return;
			}
			else
			{
				var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
				dialog.InitYesNo(Locale.Get("storage_is_full__popup_title"),
				                 Locale.Get("storage_is_full"),
				                 Locale.Get("go_to"),
				                 Locale.Get("close"));
				dialog.OnConfirm += b => DialogArmoryMediatorBase.TryUpgrade(mDialogArmoryMediator);
				return;
			}
		}

		var armorData = _item;
		// A nonzero price means the missing resources are being bought, so SuccessBuy runs only
		// from the dialog's success callback.
		if (armorData.CraftPriceInReals != 0) //покупка за кристаллы
		{
			var dialog = GuiManager.I.ShowDialog<DialogBuyForEssencesMediator>();
			dialog.Init(armorData.Definition);
			dialog.OnBuySuccess = b => SuccessBuy(armorData);
		}
		else
			SuccessBuy(armorData);
	}

	public override void OnItemAction(ForgeItemData item)
	{
		var cad = item as CraftArmorData;
		// When StateId is 4, the craft is passed to WithMaybeFreeSpace with TryCrafting and
		// TryUpgrade as its two callbacks. Otherwise crafting starts directly.
		if (mForge.StateId == 4)
			mForge.WithMaybeFreeSpace(() => TryCrafting(cad), TryUpgrade);
		else
			TryCrafting(cad);
	}

	void SuccessBuy(CraftArmorData _item)
	{
		// Subscribing before the craft command lets OnStateIdChanged open the process dialog once
		// the forge's state changes. Dispose removes this handler.
		mForge.OnStateIdChanged += OnStateIdChanged;
		SharedLogicCommands.StartCraftForgeItem(mForge.ItemId,  _item.Definition.TypeId, ForgeItemTypes.Armor, (_item.CraftPriceInReals != 0));
		GuiManager.I.Dialog.CloseDialog(mDialogArmoryMediator);
	}

	void OnStateIdChanged(ObjectModelStateChangedEvent _event)
	{
		var dialog = GuiManager.I.ShowDialog<DialogArmorCraftProcessMediator>();
		dialog.InitInProcess(mForge, mDialogArmoryMediator.IsProposeWearOnCraftReady);
	}

	void OnCraftStarted(CraftArmorData _item)
	{
		var dialog = GuiManager.I.ShowDialog<DialogArmorCraftProcessMediator>();
		dialog.InitInProcess(mForge, mDialogArmoryMediator.IsProposeWearOnCraftReady);
		dialog.CloseHandler += OnProcessDialogClosed;
	}

	/// <summary>
	/// Unsubscribes itself from the closed dialog first, then closes every open dialog.
	/// </summary>
	void OnProcessDialogClosed(ViewBase _dialog)
	{
		_dialog.CloseHandler -= OnProcessDialogClosed;
		GuiManager.I.Dialog.CloseAll(true);
	}

	public override void Dispose()
	{
		mForge.OnStateIdChanged -= OnStateIdChanged;
	}
}
