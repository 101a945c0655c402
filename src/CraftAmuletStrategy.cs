/*
 * Builds the forge's amulet list and handles picking one. GetItems walks every amulet id, skips
 * those hidden by show level or outside the element filter, and fills a CraftAmuletData with its
 * missing-resource price in reals, disable reason and sort weight, then applies the optional item
 * filter and sorts. OnItemAction sends a full forge storage to TryUpgrade; otherwise it crafts,
 * through the buy dialog first when reals are owed.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Lists the amulet definitions the player may craft in the forge (hidden below their show level,
/// filtered by element), level-locked ones after the reachable ones. Picking one starts the craft,
/// for reals when resources are missing.
/// </summary>
public class CraftAmuletStrategy : BaseArmoryStrategy
{
	public CraftAmuletStrategy(IDataCenter _dataCenter,
	                           DialogArmoryMediatorBase _dialogArmoryMediator,
	                           ForgeMapObjectModel _forge,
	                           ForgeItemPicker _picker = null,
	                           ForgeItemFilter _filter = null)
		: base(_dataCenter, _dialogArmoryMediator, _forge, _picker, _filter)
	{
	}

	public override ForgeItemData[] GetItems()
	{
		var amulets = new List<CraftAmuletData>();
		var allIds = mDataCenter.Definitions.Amulets.AmuletIds.ToArray();
		foreach (var id in allIds)
		{
			var definition = mDataCenter.Definitions.Amulets.GetAmulet(id);
			if (definition.Restrictions != null && definition.Restrictions.MinShowLevel.HasValue
			    && mDataCenter.PlayerModel.Level < definition.Restrictions.MinShowLevel.Value)
				continue;
			// A zero filter lets every element through; otherwise any shared flag passes, e.g.
			// filter 0b0101 keeps an amulet with elements 0b0100.
			if (mFilter > 0 && (definition.Elements & mFilter) == 0)
				continue;

			var item = new CraftAmuletData();
			item.ElemtsTable = mDataCenter.Definitions.ElementsTable;
			item.Definition = definition;
			item.PrefabName = ForgeAmuletItemData.CRAFT_AMULET_PREFAB;
			// Nonzero only when resources are missing; OnItemAction then opens the buy dialog and
			// StartCraft passes it as the pay-with-reals flag.
			item.CraftPriceInReals = SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(definition.CraftCost);
			item.player = mDataCenter.PlayerModel;
			if (Locator.Player.Level < definition.UnlockLevel)
				item.DisableReason = string.Format(Locale.Instance.GetString("level_need"), definition.UnlockLevel);
			// Level-locked amulets weigh more, so they sort after the reachable ones.
			item.Weight = Locator.Def.IsDefMinLevelRestrict(definition) > Locator.Player.Level ? allIds.Length : 0;
			amulets.Add(item);
		}
		if (mItemFilter != null)
			amulets = amulets.Where(x => mItemFilter.CraftAmultetFilter(x)).ToList();
		return SortAmulets(amulets.Cast<ForgeAmuletItemData>().ToList());
	}

	public override void OnItemAction(ForgeItemData item)
	{
		var amulet = item as CraftAmuletData;
		// The picker is told first, as for armors; crafting still goes on.
		if (mPicker != null)
			mPicker.CraftAmultetPicker(amulet);
		if (Locator.GlobalModel.ForgeStorage.IsFull())
		{
			DialogArmoryMediatorBase.TryUpgrade(mDialogArmoryMediator);
			return;
		}
		if (amulet.CraftPriceInReals != 0)
		{
			var dialog = GuiManager.I.ShowDialog<DialogBuyForEssencesMediator>();
			dialog.Init(amulet.Definition);
			dialog.OnBuySuccess = b => StartCraft(amulet);
		}
		else
		{
			StartCraft(amulet);
		}
	}

	void StartCraft(CraftAmuletData item)
	{
		// Subscribed before the craft command so the handler is in place for the forge's next
		// state change.
		mForge.OnStateIdChanged += OnStateIdChanged;
		SharedLogicCommands.StartCraftForgeItem(mForge.ItemId, item.Definition.TypeId, ForgeItemTypes.Amulet, item.CraftPriceInReals != 0);
		GuiManager.I.Dialog.CloseDialog(mDialogArmoryMediator);
	}

	void OnStateIdChanged(ObjectModelStateChangedEvent _event)
	{
		// Removes itself, so each craft opens the process dialog once.
		mForge.OnStateIdChanged -= OnStateIdChanged;
		GuiManager.I.ShowDialog<DialogAmuletCraftProcessMediator>().InitInProcess(mForge, mDialogArmoryMediator.IsProposeWearOnCraftReady);
	}

	public override void Dispose()
	{
		// Removing a handler that was never added does nothing, so Dispose is harmless without a
		// craft.
		mForge.OnStateIdChanged -= OnStateIdChanged;
	}
}
