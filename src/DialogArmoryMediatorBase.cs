/*
 * Runs the armory dialog in one of three modes: crafting, browsing storage, or picking an armor
 * for a dragon. Each public Init method sets the locale keys, the mode and a matching strategy,
 * builds the armor and amulet tabs, then calls InitCommon. InitCommon wires buttons, the element
 * filter and storage-change events, and schedules a rebuild. The rebuild happens in LateUpdate,
 * where RefreshNow feeds the strategy to the list. Switching tab or mode never changes this dialog
 * in place; it opens a fresh dialog with the new settings and closes this one. The static
 * TryUpgrade and ItemContextFactory helpers work without an open dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(Garsatia.Core.Config.RunPlatform.Develop | Garsatia.Core.Config.RunPlatform.Android | Garsatia.Core.Config.RunPlatform.iOS | Garsatia.Core.Config.RunPlatform.Amazon | Garsatia.Core.Config.RunPlatform.Wp, typeof(DialogArmoryMediatorBase), "DialogArmory")]
public class DialogArmoryMediatorBase : ViewBase
{
	public enum Mode
	{
		Undefined,
		Craft,
		Storage,
		PickArmor
	}

	public const string CRAFT_HEADER = "armory_craft_state_header";

	public const string STORE_HEADER = "armory_store_state_header";

	public const string NOTHING_EXISTS = "nothing_exists";

	public const string NO_AMULETS = "no_amulet_exists";

	public const string NO_CRAFTABLE_ITEMS = "no_craftable_items";

	public const string NO_CRAFTABLE_AMULETS = "no_craftable_amulets";

	public const string STORAGE_IS_FULL = "storage_is_full";

	public const string STORAGE_IS_FULL_AND_UNUPGRADABLE = "armory_storage_and_upgrade_is_full";

	public const string STORAGE_IS_FULL__POPUP_TITLE = "storage_is_full__popup_title";

	public const string STORAGE_IS_FULL__GO = "go_to";

	public const string STORAGE_IS_FULL__CANCEL = "close";

	public const string NO_DRAGON__POPUP_TITLE = "no_such_dragon_title";

	public const string NO_DRAGON__TEXT = "no_such_dragon_text";

	public const string UPGRADE_UNAVAILABLE__POPUP_TITLE = "upgrade_unavailable";

	public const string UPGRADE_UNAVAILABLE__SAD_TEXT = "forge_is_max_level";

	public const string CRAFT_INFO_LOCALE = "helper_armory_craft_description";

	public const string STORE_INFO_LOCALE = "helper_armory_storage_info_text";

	[SerializeField]
	protected UIButton mCloseButton;

	[SerializeField]
	protected UIButton mHelpButton;

	[SerializeField]
	protected ElementsFilterMediator mElementFilter;

	[SerializeField]
	protected ArmorSelectionListMediator mList;

	[SerializeField]
	protected FilledProgressBar mCapacityIndicator;

	[SerializeField]
	protected UILabel mInfoText;

	[SerializeField]
	protected UILabel mHeaderText;

	[SerializeField]
	protected UISprite mInternalBorder;

	[SerializeField]
	protected ColoredButton mGoCraftButton;

	[SerializeField]
	protected LabelAndButtonMediator mContainerLabel;

	[SerializeField]
	protected RefactoredTabsMediator mCraftTabs;

	/// <summary>
	/// Set to ask for a rebuild; LateUpdate checks it each frame, so several requests made in one
	/// frame cause only one rebuild.
	/// </summary>
	private bool mRefreshViewNextUpdate;

	protected ForgeMapObjectModel mForge;

	protected BaseArmoryStrategy mStrategy;

	private ForgeItemPicker mPicker;

	private ForgeItemFilter mItemFilter;

	protected string mHelpDialogLocale;

	protected string mHeaderLocale;

	/// <summary>
	/// Passed on to every craft-process or craft dialog this one opens, so the setting survives
	/// dialog switches.
	/// </summary>
	private bool mIsProposeWearOnCraftReady = true;

	protected int mPickSlot;

	protected ForgeItemTypes mForgeItemType;

	protected DragonObjectModel mDragonModel;

	protected ArmorModel mArmorModel;

	/// <summary>
	/// Stays false until the first RefreshNow, so until then the list is not built yet and scroll
	/// requests must be deferred.
	/// </summary>
	private bool mInited;

	/// <summary>
	/// A scroll target stored before the list exists; 0 means none is pending, so an item id of 0
	/// cannot be deferred.
	/// </summary>
	private int mScrollToItemId;

	protected RefactoredTabMediator ArmorTab;

	protected RefactoredTabMediator AmuletTab;

	/// <summary>
	/// Read by InitCommon, which logs an error if an Init method left it Undefined, and by Refresh
	/// to choose how to rebuild.
	/// </summary>
	protected Mode mMode = Mode.Undefined;

	public List<Action<object[]>> ItemContext
	{
		get
		{
			return mList.mItemContext;
		}
	}

	public bool IsProposeWearOnCraftReady
	{
		get
		{
			return mIsProposeWearOnCraftReady;
		}
		set
		{
			mIsProposeWearOnCraftReady = value;
		}
	}

	public DragonObjectModel Dragon
	{
		get
		{
			return mDragonModel;
		}
	}

	public ArmorModel Armor
	{
		get
		{
			return mArmorModel;
		}
	}

	/// <summary>
	/// Craft tabs are labelled as create actions. Each tab handler opens a new Craft dialog for its
	/// item type with the same picker and filter, then closes this dialog. The handlers are
	/// attached after SelectTab, so the first selection happens before any handler exists. With
	/// deactivateOtherTabs set, only the tab of the given type stays active.
	/// </summary>
	public virtual DialogArmoryMediatorBase InitCraft(ForgeMapObjectModel forge, ForgeItemTypes type, int selectedElement = 0, bool deactivateOtherTabs = false, ForgeItemPicker picker = null, ForgeItemFilter filter = null)
	{
		SetLocaleKeys("armory_craft_state_header", "helper_armory_craft_description");
		mMode = Mode.Craft;
		mForge = forge;
		switch (type)
		{
		case ForgeItemTypes.Armor:
			mStrategy = new CraftArmoryStrategy(base.DataCenter, this, mForge, picker, filter);
			break;
		case ForgeItemTypes.Amulet:
			mStrategy = new CraftAmuletStrategy(base.DataCenter, this, mForge, picker, filter);
			break;
		}
		ArmorTab = mCraftTabs.CreateTab();
		ArmorTab.SetLabel(Locale.Instance.GetString("armor_create"));
		mCraftTabs.AddTab(ArmorTab, ForgeItemTypes.Armor.ToString());
		AmuletTab = mCraftTabs.CreateTab();
		AmuletTab.SetLabel(Locale.Instance.GetString("amulet_create"));
		mCraftTabs.AddTab(AmuletTab, ForgeItemTypes.Amulet.ToString());
		mCraftTabs.Init();
		mCraftTabs.SelectTab(type.ToString());
		ArmorTab.onChangeHandler += delegate
		{
			GuiManager.I.ShowDialog<DialogArmoryMediatorBase>().InitCraft(mForge, ForgeItemTypes.Armor, 0, false, picker, filter);
			Close();
		};
		AmuletTab.onChangeHandler += delegate
		{
			GuiManager.I.ShowDialog<DialogArmoryMediatorBase>().InitCraft(mForge, ForgeItemTypes.Amulet, 0, false, picker, filter);
			Close();
		};
		if (deactivateOtherTabs)
		{
			if (type == ForgeItemTypes.Amulet)
			{
				mCraftTabs.DeactivateTab(ForgeItemTypes.Armor.ToString());
			}
			if (type == ForgeItemTypes.Armor)
			{
				mCraftTabs.DeactivateTab(ForgeItemTypes.Amulet.ToString());
			}
		}
		InitCommon(forge, type, selectedElement, picker, filter);
		return this;
	}

	/// <summary>
	/// mForge is not assigned before InitCraftTabs, but the tab handlers read it only when clicked,
	/// after InitCommon has set it.
	/// </summary>
	public virtual DialogArmoryMediatorBase InitStorage(ForgeMapObjectModel forge, ForgeItemTypes type, int selectedElement = 0, ForgeItemPicker picker = null, ForgeItemFilter filter = null, bool deactivateOtherTabs = false)
	{
		SetLocaleKeys("armory_store_state_header", "helper_armory_storage_info_text");
		mMode = Mode.Storage;
		switch (type)
		{
		case ForgeItemTypes.Armor:
			mStrategy = new StorageArmoryStrategy(base.DataCenter, this, forge, picker, filter);
			break;
		case ForgeItemTypes.Amulet:
			mStrategy = new StorageAmuletStrategy(base.DataCenter, this, forge, picker, filter);
			break;
		}
		InitCraftTabs(type, picker, filter, deactivateOtherTabs);
		InitCommon(forge, type, selectedElement, picker, filter);
		return this;
	}

	/// <summary>
	/// Used by the Storage and PickArmor modes. The Armor tab handler passes a null picker, which
	/// InitCommon replaces with a new default ForgeItemPicker. The Amulet tab handler builds a
	/// picker whose store-amulet action opens the amulet insert dialog for the chosen amulet. The
	/// action returns false without opening anything when the smeltery helper returns true.
	/// </summary>
	private void InitCraftTabs(ForgeItemTypes type, ForgeItemPicker picker = null, ForgeItemFilter filter = null, bool deactivateOtherTabs = false)
	{
		ArmorTab = mCraftTabs.CreateTab();
		ArmorTab.SetLabel(Locale.Instance.GetString("armor_label"));
		mCraftTabs.AddTab(ArmorTab, ForgeItemTypes.Armor.ToString());
		AmuletTab = mCraftTabs.CreateTab();
		AmuletTab.SetLabel(Locale.Instance.GetString("amulets_label"));
		mCraftTabs.AddTab(AmuletTab, ForgeItemTypes.Amulet.ToString());
		mCraftTabs.Init();
		mCraftTabs.SelectTab(type.ToString());
		ArmorTab.onChangeHandler += delegate
		{
			GuiManager.I.ShowDialog<DialogArmoryMediatorBase>().InitStorage(mForge, ForgeItemTypes.Armor, 0, null, filter);
			Close();
		};
		AmuletTab.onChangeHandler += delegate
		{
			DialogArmoryMediatorBase dialogArmoryMediatorBase = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
			ForgeItemPicker forgeItemPicker = new ForgeItemPicker();
			forgeItemPicker.StoreAmulet(delegate(StoreAmuletData item)
			{
				if (SmelteryHelper.HelpUserHasNoSmeltery())
				{
					return false;
				}
				AmuletModel amuletModel = item.Model as AmuletModel;
				GuiManager.I.ShowDialog<DialogAmuletInsertMediator>().InitWithAmulet(amuletModel.ItemId);
				return true;
			});
			dialogArmoryMediatorBase.InitStorage(mForge, ForgeItemTypes.Amulet, 0, forgeItemPicker, filter);
			Close();
		};
		NGUITools.SetActive(mCraftTabs.gameObject, true);
		if (deactivateOtherTabs)
		{
			if (type == ForgeItemTypes.Amulet)
			{
				mCraftTabs.DeactivateTab(ForgeItemTypes.Armor.ToString());
			}
			if (type == ForgeItemTypes.Armor)
			{
				mCraftTabs.DeactivateTab(ForgeItemTypes.Amulet.ToString());
			}
		}
	}

	/// <summary>
	/// The strategy is filtered by the dragon's element types, and tabs are limited to Armor with
	/// the Amulet tab deactivated. InitCommon then sets the filter again from whatever element the
	/// filter widget ends up selecting.
	/// </summary>
	public virtual DialogArmoryMediatorBase InitStorageToPickArmor(DragonObjectModel dragonModel, ForgeMapObjectModel forge)
	{
		SetLocaleKeys("armory_store_state_header", "helper_armory_storage_info_text");
		mMode = Mode.PickArmor;
		mForge = forge;
		mDragonModel = dragonModel;
		int elementTypes = dragonModel.Definition.ElementTypes;
		mStrategy = new PickArmorArmoryStrategy(base.DataCenter, this, forge, dragonModel);
		mStrategy.SetFilter(elementTypes);
		InitCraftTabs(ForgeItemTypes.Armor, null, null, true);
		InitCommon(forge, ForgeItemTypes.Armor, elementTypes);
		return this;
	}

	/// <summary>
	/// Called last by every Init method, after mMode and mStrategy are set. A null picker or filter
	/// becomes a new default instance, so later code and reopened dialogs never get null.
	/// </summary>
	protected virtual void InitCommon(ForgeMapObjectModel forge, ForgeItemTypes forgeItemType, int selectedElement = 0, ForgeItemPicker picker = null, ForgeItemFilter filter = null)
	{
		if (mMode == Mode.Undefined)
		{
			DebugLogs.D.LogError("Common", "DLG ARMR MED: [ERROR] trying to instantiate the window with Mode.Undefined");
		}
		mForge = forge;
		mForgeItemType = forgeItemType;
		mPicker = picker;
		mItemFilter = filter;
		if (mPicker == null)
		{
			mPicker = new ForgeItemPicker();
		}
		if (mItemFilter == null)
		{
			mItemFilter = new ForgeItemFilter();
		}
		EventDelegate.Add(mElementFilter.onChange, OnElementsTabChanged);
		Events.Map(mCloseButton.onClick, Close);
		// Narrows the starting element to the first element in the mask with a craftable armor. If
		// the mask covers two elements and only the second has one, the filter opens on the second
		// element's bit mask. If none qualify, the given mask is kept.
		List<ElementsDefinition> elementsListByMask = ElementsHelper.GetElementsListByMask(selectedElement);
		foreach (ElementsDefinition item in elementsListByMask)
		{
			if (base.DataCenter.Definitions.Armors.ArmorsOfElements(item.BitMask).Any((ArmorDefinition _armor) => base.DataCenter.CraftableArmors.IsArmorCraftable(_armor)))
			{
				selectedElement = item.BitMask;
				break;
			}
		}
		mElementFilter.Init(base.DataCenter.Definitions.ElementsTable, selectedElement);
		// Subscribed here and removed in OnDispose, so storage changes update the capacity display
		// while the dialog is alive.
		base.DataCenter.ForgeStorage.ModelChanged += ChangeItemCapacity;
		UpdateCapacity();
		mHeaderText.text = mHeaderLocale;
		Events.Map(mHelpButton.onClick, OnHelpClick);
		// In forge state 3 the go button opens the in-progress dialog matching the current craft's
		// lowercase item type; if neither type matches, no handler is mapped. In any other state
		// it reopens this dialog in Craft mode with the current element, picker and filter, and
		// only that item type's tab active.
		if (mForge.StateId == 3)
		{
			if (mForge.Craft.ItemType == ForgeItemTypes.Armor.ToString().ToLower())
			{
				Events.Map(mGoCraftButton.onClick, delegate
				{
					GuiManager.I.ShowDialog<DialogArmorCraftProcessMediator>().InitInProcess(mForge, mIsProposeWearOnCraftReady);
					Close();
				});
			}
			else if (mForge.Craft.ItemType == ForgeItemTypes.Amulet.ToString().ToLower())
			{
				Events.Map(mGoCraftButton.onClick, delegate
				{
					GuiManager.I.ShowDialog<DialogAmuletCraftProcessMediator>().InitInProcess(mForge, mIsProposeWearOnCraftReady);
					Close();
				});
			}
		}
		else
		{
			Events.Map(mGoCraftButton.onClick, delegate
			{
				DialogArmoryMediatorBase dialogArmoryMediatorBase = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
				dialogArmoryMediatorBase.IsProposeWearOnCraftReady = mIsProposeWearOnCraftReady;
				dialogArmoryMediatorBase.InitCraft(mForge, forgeItemType, mElementFilter.SelectedElement, true, mPicker, mItemFilter);
				Close();
			});
		}
		mGoCraftButton.Text = Locale.Instance.GetString("go_to");
		// The empty-list message depends on the strategy type. Storage strategies also show a
		// button, craft strategies only a label. The PickArmor strategy matches none of these
		// branches, so its container label gets no new text here.
		if (mStrategy is CraftArmoryStrategy)
		{
			mContainerLabel.ShowLabel(Locale.Get("no_craftable_items"));
		}
		else if (mStrategy is CraftAmuletStrategy)
		{
			mContainerLabel.ShowLabel(Locale.Get("no_craftable_amulets"));
		}
		else if (mStrategy is StorageArmoryStrategy)
		{
			mContainerLabel.ShowLabelAndButton(Locale.Get("nothing_exists"));
		}
		else if (mStrategy is StorageAmuletStrategy)
		{
			mContainerLabel.ShowLabelAndButton(Locale.Get("no_amulet_exists"));
		}
		mStrategy.SetFilter(mElementFilter.SelectedElement);
		RefreshViewNextUpdate();
	}

	public DialogArmoryMediatorBase ScrollToIndex(int index)
	{
		mList.CarouselHandler.GotoElement(index, 0f, 0f);
		return this;
	}

	/// <summary>
	/// Before the first rebuild the id is only stored, and RefreshNow scrolls to it afterwards.
	/// Once the list exists, the index of the first entry whose StoreArmorData contains the id is
	/// passed to ScrollToIndex.
	/// </summary>
	public DialogArmoryMediatorBase ScrollToItemId(int itemId)
	{
		if (!mInited)
		{
			mScrollToItemId = itemId;
		}
		else
		{
			ScrollToIndex(mList.CarouselHandler.GetItemIndex((CarouselItemDataWithContext<ForgeItemData> item) => (item.Data as StoreArmorData).ContainsId(itemId)));
		}
		return this;
	}

	protected void SetLocaleKeys(string header, string help)
	{
		mHeaderLocale = Locale.Instance.GetString(header);
		mHelpDialogLocale = help;
	}

	/// <summary>
	/// Clears the flag first so it runs once per request, then rebuilds the list from the strategy.
	/// The empty-message container is shown only when the list has no items. A pending scroll is
	/// applied and reset to 0 afterwards.
	/// </summary>
	protected virtual void RefreshNow()
	{
		mRefreshViewNextUpdate = false;
		mInited = true;
		mList.Init(mStrategy, 0);
		mContainerLabel.gameObject.SetActive(mList.CountItems() == 0);
		if (mScrollToItemId != 0)
		{
			ScrollToItemId(mScrollToItemId);
			mScrollToItemId = 0;
		}
	}

	public void RefreshViewNextUpdate()
	{
		mRefreshViewNextUpdate = true;
	}

	public override void LateUpdate()
	{
		base.LateUpdate();
		if (mRefreshViewNextUpdate)
		{
			RefreshNow();
		}
	}

	/// <summary>
	/// Mode, forge, dragon and item type are copied into locals before Close, and a new dialog is
	/// rebuilt from them. Picker and filter are still read from this instance after Close. The
	/// element selection is not carried over: Craft and Storage start from element 0, and PickArmor
	/// uses the dragon's elements again.
	/// </summary>
	public void Refresh()
	{
		Mode mode = mMode;
		ForgeMapObjectModel forge = mForge;
		DragonObjectModel dragonModel = mDragonModel;
		ForgeItemTypes forgeItemType = mForgeItemType;
		Close();
		DialogArmoryMediatorBase dialogArmoryMediatorBase = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
		switch (mode)
		{
		case Mode.Craft:
		{
			dialogArmoryMediatorBase.InitCraft(forge, forgeItemType, 0, false, mPicker, mItemFilter);
			break;
		}
		case Mode.Storage:
		{
			dialogArmoryMediatorBase.InitStorage(forge, forgeItemType, 0, mPicker, mItemFilter);
			break;
		}
		case Mode.PickArmor:
			dialogArmoryMediatorBase.InitStorageToPickArmor(dragonModel, forge);
			break;
		}
		dialogArmoryMediatorBase.RefreshViewNextUpdate();
	}

	private void OnHelpClick()
	{
		GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this).Init(mHelpDialogLocale, mHeaderLocale);
	}

	/// <summary>
	/// The list is rebuilt only when the strategy now yields no items, so the empty message can
	/// appear. Otherwise only the capacity display changes.
	/// </summary>
	private void ChangeItemCapacity()
	{
		UpdateCapacity();
		if (!mStrategy.GetItems().Any())
		{
			RefreshViewNextUpdate();
		}
	}

	/// <summary>
	/// The info text shows one message when storage is full, with a second wording if the forge
	/// cannot be upgraded; otherwise it shows the capacity. The count/capacity text is set only
	/// when stored items exceed capacity: 12 items with capacity 10 sets "12/10".
	/// </summary>
	private void UpdateCapacity()
	{
		int forgeCapacity = SharedLogicQuery.Instance.Armors.GetForgeCapacity();
		if (Locator.GlobalModel.ForgeStorage.IsFull())
		{
			if (!mForge.Definition.Upgradable)
			{
				mInfoText.text = Locale.Instance.GetString("armory_storage_and_upgrade_is_full");
			}
			else
			{
				mInfoText.text = Locale.Instance.GetString("storage_is_full");
			}
		}
		else
		{
			mInfoText.text = Locale.Instance.GetString("armory_desription_text", forgeCapacity);
		}
		mCapacityIndicator.SetProgress(base.DataCenter.ForgeStorage.Items.Count, forgeCapacity);
		if (base.DataCenter.ForgeStorage.Items.Count > forgeCapacity)
		{
			mCapacityIndicator.SetText(base.DataCenter.ForgeStorage.Items.Count + "/" + forgeCapacity);
		}
	}

	private void OnElementsTabChanged()
	{
		mStrategy.SetFilter(mElementFilter.SelectedElement);
		RefreshViewNextUpdate();
	}

	public static void TryUpgrade()
	{
		TryUpgrade(null);
	}

	/// <summary>
	/// Acts on the first map forge that MarketController reports as upgradable, then returns. If
	/// none qualifies, an OK dialog about the forge being at its maximum level is shown. Each
	/// handler is declared null before it is assigned, so it can unsubscribe itself inside its own
	/// body.
	/// </summary>
	public static void TryUpgrade(DialogArmoryMediatorBase currentDialog)
	{
		List<IObjectModel> list = new ObjectModelQuery().GetMapObjects().WithMapItemType("forge").Result;
		Debug.Log("DLG ARMR MED: try upgrade, found " + list.Count + " forges");
		List<IObjectModel>.Enumerator enumerator = list.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ForgeMapObjectModel forge = (ForgeMapObjectModel)enumerator.Current;
			if (!MarketController.I.CanUpgrade(forge))
			{
				continue;
			}
			if (Locator.QuestHintAction != null)
			{
				ObjectViewQuery objectViewQuery = new ObjectViewQuery();
				objectViewQuery.GetMapObjects().WithMapItemType(forge.Definition.MapItemType);
				Locator.QuestHintAction.Pool.ShowMapObjectView(objectViewQuery.Result, false, null);
			}
			Debug.Log("DLG ARMR MED: found upgradable forge!");
			// Runs once, after shared event processing completes following the state change. It
			// clicks the forge and refreshes the capacity of the dialog passed in, if any.
			Action<string, Dictionary<string, object>> handleUpgradeForgeCompleted = null;
			handleUpgradeForgeCompleted = delegate
			{
				Locator.SharedController.OnEventProcessingComplete -= handleUpgradeForgeCompleted;
				SharedLogicCommands.Click(forge.ItemId);
				if (currentDialog != null)
				{
					currentDialog.UpdateCapacity();
				}
			};
			// Runs once, on the forge's next state change after the upgrade is accepted. It then
			// waits for the shared controller to finish processing events.
			Action<ObjectModelStateChangedEvent> handleForgeUpgradeAccepted = null;
			handleForgeUpgradeAccepted = delegate
			{
				forge.OnStateIdChanged -= handleForgeUpgradeAccepted;
				Locator.SharedController.OnEventProcessingComplete += handleUpgradeForgeCompleted;
			};
			MarketController.I.InitUpgrade(forge, delegate
			{
				forge.OnStateIdChanged += handleForgeUpgradeAccepted;
			}, Locale.Instance.GetString("upgrade_dialog_forge"), null);
			return;
		}
		GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(Locale.Get("upgrade_unavailable"), Locale.Get("forge_is_max_level"), "close", false);
	}

	public override ViewType ViewType
	{
		get
		{
			return global::ViewType.Dialog;
		}
	}

	/// <summary>
	/// Removes the storage and filter subscriptions made in InitCommon. The DataCenter null check
	/// skips only the storage unsubscribe.
	/// </summary>
	protected override void OnDispose()
	{
		if (mList != null)
		{
			mList.Dispose();
		}
		if (mStrategy != null)
		{
			mStrategy.Dispose();
		}
		if (base.DataCenter != null)
		{
			base.DataCenter.ForgeStorage.ModelChanged -= ChangeItemCapacity;
		}
		EventDelegate.Remove(mElementFilter.onChange, OnElementsTabChanged);
		mCraftTabs.OnDispose();
		base.OnDispose();
	}

	/// <summary>
	/// Static callbacks with the Action&lt;object[]&gt; shape of ItemContext. Each expects args[0]
	/// to be an ArmoryScrollItemMediator.
	/// </summary>
	public static class ItemContextFactory
	{
		public static string LOCALE_DAM_PICK = "smeltery__dialog_armory_mediator__pick_text";

		/// <summary>
		/// Returns the item's armor info mediator, or its amulet info mediator if the item has no
		/// armor one.
		/// </summary>
		private static IStoreScrollInfoMediator GetInfoMediator(object[] args)
		{
			ArmoryScrollItemMediator armoryScrollItemMediator = args[0] as ArmoryScrollItemMediator;
			IStoreScrollInfoMediator infoItem = armoryScrollItemMediator.GetInfoItem<StoreArmorScrollInfoMediator>();
			if (infoItem == null)
			{
				infoItem = armoryScrollItemMediator.GetInfoItem<StoreAmuletScrollInfoMediator>();
			}
			return infoItem;
		}

		public static void ChangeButtonText(object[] args)
		{
			IStoreScrollInfoMediator infoMediator = GetInfoMediator(args);
			infoMediator.SelectButtonLabel.text = Locale.Get(LOCALE_DAM_PICK);
		}

		/// <summary>
		/// Disables selling. The amulets button is disabled only when the info mediator is the
		/// armor one.
		/// </summary>
		public static void DisableButtons(object[] args)
		{
			ArmoryScrollItemMediator armoryScrollItemMediator = args[0] as ArmoryScrollItemMediator;
			IStoreScrollInfoMediator infoMediator = GetInfoMediator(args);
			armoryScrollItemMediator.SellButtonEnabled = false;
			if (infoMediator is StoreArmorScrollInfoMediator)
			{
				(infoMediator as StoreArmorScrollInfoMediator).EnableAmuletsButton(false);
			}
		}

		/// <summary>
		/// Removes the ids returned by getAllSlotIdsFn from the item's stack, which requires the
		/// item to implement IStackable.
		/// </summary>
		public static void RemoveInstalledIds(object[] args, Func<IEnumerable<int>> getAllSlotIdsFn)
		{
			ArmoryScrollItemMediator armoryScrollItemMediator = args[0] as ArmoryScrollItemMediator;
			IStackable stackable = armoryScrollItemMediator.Item as IStackable;
			stackable.RemoveIds(getAllSlotIdsFn());
		}
	}
}
