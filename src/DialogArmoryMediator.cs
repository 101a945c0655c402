/*
 * Runs the armory dialog in one of three modes: craft, storage, or armor picking for a dragon.
 * Which items appear is delegated to a BaseArmoryStrategy chosen per mode and item type. Each
 * public Init method sets the locale keys, mode and strategy, builds the Armor and Amulet tabs,
 * then calls InitCommon, which wires buttons and events, picks the element filter, shows storage
 * capacity and schedules a refresh. The list itself is built later, in LateUpdate through
 * RefreshNow, which also performs any scroll requested before that point. Tab switches, the go
 * button and Refresh replace this dialog with a new instance rather than re-initializing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Debug = UnityEngine.Debug;

public class DialogArmoryMediator : GuiMediatorBase
{
    public const string CRAFT_HEADER = "armory_craft_state_header";
    public const string STORE_HEADER = "armory_store_state_header";

    public const string NOTHING_EXISTS = "nothing_exists";
    public const string NO_AMULETS = "no_amulet_exists";

    public const string NO_CRAFTABLE_ITEMS = "no_craftable_items";
    public const string NO_CRAFTABLE_AMULETS = "no_craftable_amulets";

    /// <summary>
    /// Capacity texts chosen by UpdateCapacity. The go and close keys label the go button and the
    /// upgrade-unavailable popup.
    /// </summary>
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

    /// <summary>
    /// Undefined is the default value of mMode. InitCommon logs an error for it but carries on, and
    /// Refresh calls no Init in that mode.
    /// </summary>
    public enum Mode
    {
        Undefined,
        Craft,
        Storage,
        PickArmor
    }

    [SerializeField] protected UIButton mCloseButton;
    [SerializeField] protected UIButton mHelpButton;
    [SerializeField] protected ElementsFilterMediator mElementFilter;
    [SerializeField] protected ArmorSelectionListMediator mList;
    [SerializeField] protected FilledProgressBar mCapacityIndicator;
    [SerializeField] protected UILabel mInfoText;
    [SerializeField] protected UILabel mHeaderText;
    [SerializeField] protected UISprite mInternalBorder;
    [SerializeField] protected ColoredButton mGoCraftButton;
    [SerializeField] protected LabelAndButtonMediator mContainerLabel;
    [SerializeField] protected RefactoredTabsMediator mCraftTabs;

    /// <summary>
    /// Set by RefreshViewNextUpdate and cleared by RefreshNow, so any number of refresh requests
    /// within one frame produce a single list rebuild in LateUpdate.
    /// </summary>
    private bool mRefreshViewNextUpdate;

    protected ForgeMapObjectModel mForge;
    protected BaseArmoryStrategy mStrategy;
    /// <summary>
    /// Kept so that the go button and Refresh can hand the same picker and filter to the next
    /// dialog. InitCommon replaces null with fresh instances.
    /// </summary>
    private ForgeItemPicker mPicker;
    private ForgeItemFilter mItemFilter;

    protected string mHelpDialogLocale;
    protected string mHeaderLocale;

    /// <summary>
    /// Static helpers whose args array holds an ArmoryScrollItemMediator at index 0.
    /// ChangeButtonText and DisableButtons match the Action&lt;object[]&gt; signature of the
    /// ItemContext entries.
    /// </summary>
    public static class ItemContextFactory
    {
        public static string LOCALE_DAM_PICK = "smeltery__dialog_armory_mediator__pick_text";

        /// <summary>
        /// Asks for the armor info item first and falls back to the amulet info item only when that
        /// gives null, so an armor info item always takes precedence.
        /// </summary>
        private static IStoreScrollInfoMediator GetInfoMediator(System.Object[] args)
        {
            ArmoryScrollItemMediator _wrapperMediator = args[0] as ArmoryScrollItemMediator;

            IStoreScrollInfoMediator _mediator = (IStoreScrollInfoMediator)(_wrapperMediator.GetInfoItem<StoreArmorScrollInfoMediator>());

            if (_mediator == null)
                _mediator = (IStoreScrollInfoMediator)(_wrapperMediator.GetInfoItem<StoreAmuletScrollInfoMediator>());

            return _mediator;
        }

        public static void ChangeButtonText(System.Object[] args)
        {
            var _mediator = GetInfoMediator(args);

            _mediator.SelectButtonLabel.text = Locale.Get(LOCALE_DAM_PICK);
        }

        /// <summary>
        /// Turns off selling on the row. The amulets button exists only on the armor info type, so
        /// only that type has it disabled.
        /// </summary>
        public static void DisableButtons(System.Object[] args)
        {
            ArmoryScrollItemMediator _wrapperMediator = args[0] as ArmoryScrollItemMediator;
            var _infoMediator = GetInfoMediator(args);

            _wrapperMediator.SellButtonEnabled = false;

            if (_infoMediator is StoreArmorScrollInfoMediator)
                (_infoMediator as StoreArmorScrollInfoMediator).EnableAmuletsButton(false);
        }

        /// <summary>
        /// Views the row's item as IStackable and removes from it the ids returned by
        /// getAllSlotIdsFn.
        /// </summary>
        public static void RemoveInstalledIds(System.Object[] args, Func<IEnumerable<int>> getAllSlotIdsFn)
        {
            ArmoryScrollItemMediator _wrapperMediator = args[0] as ArmoryScrollItemMediator;
            var _stackableItem = _wrapperMediator.Item as IStackable;
            _stackableItem.RemoveIds(getAllSlotIdsFn.Invoke());
        }
    }

    protected Mode mMode;
    protected int mPickSlot;
    protected ForgeItemTypes mForgeItemType;
    protected DragonObjectModel mDragonModel;
    protected ArmorModel mArmorModel;

    /// <summary>
    /// False until the first RefreshNow; before that, ScrollToItemId only records the id.
    /// </summary>
    private bool mInited = false;
    /// <summary>
    /// Pending scroll target. 0 means none is pending, so an item id of 0 cannot be deferred.
    /// </summary>
    private int mScrollToItemId;
    /// <summary>
    /// Passed to the craft-process dialogs and copied onto any craft dialog the go button opens.
    /// </summary>
    private bool mIsProposeWearOnCraftReady = true;

    protected RefactoredTabMediator ArmorTab;
    protected RefactoredTabMediator AmuletTab;

    /// <summary>
    /// Returns the list's own mItemContext, so entries added through it change the list's context
    /// actions directly.
    /// </summary>
    public List<Action<object[]>> ItemContext => mList.mItemContext;

    public bool IsProposeWearOnCraftReady
    {
        get => mIsProposeWearOnCraftReady;
        set => mIsProposeWearOnCraftReady = value;
    }

    public DragonObjectModel Dragon => mDragonModel;

    public ArmorModel Armor => mArmorModel;

    public virtual DialogArmoryMediator InitCraft(
        ForgeMapObjectModel forge,
        ForgeItemTypes type,
        int selectedElement = 0,
        bool deactivateOtherTabs = false,
        ForgeItemPicker picker = null,
        ForgeItemFilter filter = null)
    {
        SetLocaleKeys(CRAFT_HEADER, CRAFT_INFO_LOCALE);

        mMode = Mode.Craft;
        mForge = forge;
        switch (type)
        {
            case ForgeItemTypes.Armor:
                mStrategy = new CraftArmoryStrategy(mDataCenter, this, mForge, picker, filter);
                break;
            case ForgeItemTypes.Amulet:
                mStrategy = new CraftAmuletStrategy(mDataCenter, this, mForge, picker, filter);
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

        // Unlike the storage tabs, these handlers keep the caller's picker and filter. The element
        // resets to 0 and the other tab stays active.
        ArmorTab.onChangeHandler += () =>
        {
            var dialog = GuiManager.ShowDialog<DialogArmoryMediator>();
            dialog.InitCraft(mForge, ForgeItemTypes.Armor, 0, false, picker, filter);
            Close();
        };

        AmuletTab.onChangeHandler += () =>
        {
            var dialog = GuiManager.ShowDialog<DialogArmoryMediator>();
            dialog.InitCraft(mForge, ForgeItemTypes.Amulet, 0, false, picker, filter);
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

    public virtual DialogArmoryMediator InitStorage(ForgeMapObjectModel forge,
        ForgeItemTypes type, int selectedElement = 0, ForgeItemPicker picker = null,
        ForgeItemFilter filter = null, bool deactivateOtherTabs = false)
    {
        SetLocaleKeys(STORE_HEADER, STORE_INFO_LOCALE);
        mMode = Mode.Storage;

        switch (type)
        {
            case ForgeItemTypes.Armor:
                mStrategy = new StorageArmoryStrategy(mDataCenter, this, forge, picker, filter);
                break;
            case ForgeItemTypes.Amulet:
                mStrategy = new StorageAmuletStrategy(mDataCenter, this, forge, picker, filter);
                break;
        }

        // Tabs are built before InitCommon. Their handlers read mForge only on click, and by then
        // InitCommon has assigned it.
        InitCraftTabs(type, picker, filter, deactivateOtherTabs);
        InitCommon(forge, type, selectedElement, picker, filter);

        return this;
    }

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

        // Switching to armor storage drops the picker but keeps the filter.
        ArmorTab.onChangeHandler += () =>
        {
            var dialog = GuiManager.ShowDialog<DialogArmoryMediator>();
            dialog.InitStorage(mForge, ForgeItemTypes.Armor, 0, null, filter, false);
            Close();
        };

        AmuletTab.onChangeHandler += () =>
        {
            var dialog = GuiManager.ShowDialog<DialogArmoryMediator>();
            // The amulet tab gets a fresh picker. Its callback returns false when the user has no
            // smeltery; otherwise it opens the amulet insert dialog for the item's ItemId and
            // returns true.
            var amuletTapPicker = new ForgeItemPicker();

            amuletTapPicker.StoreAmulet((item) =>
            {
                if (SmelteryHelper.HelpUserHasNoSmeltery())
                    return false;

                AmuletModel model = (AmuletModel)item.Model;
                GuiManager.I.Dialog.ShowDialog<DialogAmuletInsertMediator>().InitWithAmulet(model.ItemId);
                return true;
            });

            dialog.InitStorage(mForge, ForgeItemTypes.Amulet, 0, amuletTapPicker, filter, false);
            Close();
        };

        NGUITools.SetActive(mCraftTabs.gameObject, true);

        // At most one tab is deactivated: the tab for the type not being shown.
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

    public virtual DialogArmoryMediator InitStorageToPickArmor(DragonObjectModel dragonModel, ForgeMapObjectModel forge)
    {
        SetLocaleKeys(STORE_HEADER, STORE_INFO_LOCALE);
        mMode = Mode.PickArmor;

        mForge = forge;
        mDragonModel = dragonModel;

        var element = dragonModel.Definition.ElementTypes;

        mStrategy = new PickArmorArmoryStrategy(mDataCenter, this, forge, dragonModel);
        // InitCommon sets the filter again from the element widget, whose value may narrow this
        // mask to a single element.
        mStrategy.SetFilter(element);

        // deactivateOtherTabs is true, so with Armor selected the Amulet tab is switched off; the
        // tab handlers are still attached.
        InitCraftTabs(ForgeItemTypes.Armor, null, null, true);

        InitCommon(forge, ForgeItemTypes.Armor, element);

        return this;
    }

    protected virtual void InitCommon(
        ForgeMapObjectModel forge,
        ForgeItemTypes forgeItemType,
        int selectedElement = 0,
        ForgeItemPicker picker = null,
        ForgeItemFilter filter = null)
    {
        // Logs without returning, so the rest of initialization still runs.
        if (mMode == Mode.Undefined)
        {
            DebugLogs.D.LogError("DLG ARMR MED: [ERROR] trying to instantiate the window with Mode.Undefined");
        }

        mForge = forge;

        mForgeItemType = forgeItemType;
        // After the two null checks below, mPicker and mItemFilter are never null.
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

        // Both handlers registered here, and the ModelChanged subscription below, are removed in
        // OnDispose.
        EventDelegate.Add(mElementFilter.onChange, OnElementsTabChanged);
        mEvents.Map(mCloseButton.onClick, Close);

        // Narrows the mask to the first element in it that has any craftable armor. For example, a
        // mask covering elements A and B where only B has a craftable armor yields B's BitMask; if
        // neither has one, the mask passed in is kept unchanged. The check uses armor data even
        // when forgeItemType is Amulet.
        var selectedElements = ElementsHelper.GetElementsListByMask(selectedElement);

        foreach (var oneElementDefinition in selectedElements)
        {
            if (mDataCenter.Definitions.Armors.ArmorsOfElements(oneElementDefinition.BitMask).Any(_armor => mDataCenter.CraftableArmors.IsArmorCraftable(_armor)))
            {
                selectedElement = oneElementDefinition.BitMask;
                break;
            }
        }

        mElementFilter.Init(mDataCenter.Definitions.ElementsTable, selectedElement);

        mDataCenter.ForgeStorage.ModelChanged += ChangeItemCapacity;
        UpdateCapacity();

        mHeaderText.text = mHeaderLocale;
        mEvents.Map(mHelpButton.onClick, OnHelpClick);

        // The value 3 is compared as it stands. In that state the go button opens the
        // craft-process dialog whose type matches forge.Craft.ItemType against the lowercased enum
        // names "armor" or "amulet". Any other ItemType maps no handler.
        if (mForge.StateId == 3)
        {
            if (mForge.Craft.ItemType == ForgeItemTypes.Armor.ToString().ToLower())
            {
                mEvents.Map(mGoCraftButton.onClick, () =>
                {
                    var dialog = GuiManager.ShowDialog<DialogArmorCraftProcessMediator>();
                    dialog.InitInProcess(mForge, mIsProposeWearOnCraftReady);
                    Close();
                });
            }
            else if (mForge.Craft.ItemType == ForgeItemTypes.Amulet.ToString().ToLower())
            {
                mEvents.Map(mGoCraftButton.onClick, () =>
                {
                    var dialog = GuiManager.ShowDialog<DialogAmuletCraftProcessMediator>();
                    dialog.InitInProcess(mForge, mIsProposeWearOnCraftReady);
                    Close();
                });
            }
        }
        else
        {
            // Otherwise the go button reopens the dialog in craft mode for the same item type and
            // the currently selected element. The new dialog has other tabs deactivated and keeps
            // the same picker, filter and propose-wear flag.
            mEvents.Map(mGoCraftButton.onClick, () =>
            {
                var dialog = GuiManager.ShowDialog<DialogArmoryMediator>();
                dialog.IsProposeWearOnCraftReady = mIsProposeWearOnCraftReady;
                dialog.InitCraft(mForge, forgeItemType, mElementFilter.SelectedElement, true, mPicker, mItemFilter);
                Close();
            });
        }

        mGoCraftButton.Text = Locale.Instance.GetString(STORAGE_IS_FULL__GO);

        // Sets the text shown when the list is empty; a strategy of none of these four types
        // leaves the label untouched. Storage strategies also show the label's button.
        if (mStrategy is CraftArmoryStrategy)
        {
            mContainerLabel.ShowLabel(Locale.Get(NO_CRAFTABLE_ITEMS));
        }
        else if (mStrategy is CraftAmuletStrategy)
        {
            mContainerLabel.ShowLabel(Locale.Get(NO_CRAFTABLE_AMULETS));
        }
        else if (mStrategy is StorageArmoryStrategy)
        {
            mContainerLabel.ShowLabelAndButton(Locale.Get(NOTHING_EXISTS));
        }
        else if (mStrategy is StorageAmuletStrategy)
        {
            mContainerLabel.ShowLabelAndButton(Locale.Get(NO_AMULETS));
        }

        // The final filter comes from the widget, so it reflects the element chosen above rather
        // than any filter set earlier.
        mStrategy.SetFilter(mElementFilter.SelectedElement);

        RefreshViewNextUpdate();
    }

    public DialogArmoryMediator ScrollToIndex(int index)
    {
        mList.CarouselHandler.GotoElement(index);
        return this;
    }

    /// <summary>
    /// Before the first RefreshNow the id is stored and applied there. Afterwards the dialog
    /// scrolls to the carousel index of the first item whose StoreArmorData contains the id.
    /// </summary>
    public DialogArmoryMediator ScrollToItemId(int itemId)
    {
        if (!mInited)
        {
            mScrollToItemId = itemId;
        }
        else
        {
            ScrollToIndex(mList.CarouselHandler.GetItemIndex(item => (item.Data as StoreArmorData).ContainsId(itemId)));
        }
        return this;
    }

    protected void SetLocaleKeys(string header, string help)
    {
        mHeaderLocale = Locale.Instance.GetString(header);
        mHelpDialogLocale = help;
    }

    /// <summary>
    /// Clears the flag first, marks the dialog inited, rebuilds the list from mStrategy and shows
    /// the empty-state label when it has no items. The pending scroll runs last, once mInited is
    /// true, so ScrollToItemId takes its immediate branch instead of storing the id again.
    /// </summary>
    protected virtual void RefreshNow()
    {
        mRefreshViewNextUpdate = false;

        mInited = true;
        mList.Init(mStrategy);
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

    /// <summary>
    /// Unity calls this once per frame after Update; the rebuild happens here only when one was
    /// requested.
    /// </summary>
    private void LateUpdate()
    {
        if (mRefreshViewNextUpdate)
        {
            RefreshNow();
        }
    }

    /// <summary>
    /// Copies mode, forge, dragon and item type into locals before closing, then runs the matching
    /// Init on a new dialog. The element selection resets to 0, and the picker and filter are read
    /// from this instance.
    /// </summary>
    public void Refresh()
    {
        var lastMode = mMode;
        var forge = mForge;
        var dragon = mDragonModel;
        var armor = mArmorModel;
        var forgeItemType = mForgeItemType;

        Close();

        var newDialog = GuiManager.ShowDialog<DialogArmoryMediator>();

        switch (lastMode)
        {
            case Mode.Craft:
                newDialog.InitCraft(forge, forgeItemType, 0, false, mPicker, mItemFilter);
                break;
            case Mode.Storage:
                newDialog.InitStorage(forge, forgeItemType, 0, mPicker, mItemFilter);
                break;
            case Mode.PickArmor:
                newDialog.InitStorageToPickArmor(dragon, forge);
                break;
        }

        newDialog.RefreshViewNextUpdate();
    }

    private void OnHelpClick()
    {
        // Opens the help dialog in front of this one, using the help locale key and the already
        // resolved header text.
        GuiManager.I.Dialog.ShowDialog<DialogHelperInfoMediator>(this, ShowMethod.AddFront, null).Init(mHelpDialogLocale, mHeaderLocale);
    }

    /// <summary>
    /// Called on every ForgeStorage model change. The capacity display always updates, but the list
    /// is rebuilt only when the strategy has no items left.
    /// </summary>
    private void ChangeItemCapacity()
    {
        UpdateCapacity();

        if (mStrategy.GetItems().Any() == false)
        {
            RefreshViewNextUpdate();
        }
    }

    /// <summary>
    /// The info text has three cases: full and not upgradable, full, or the description with the
    /// capacity filled in. The bar gets count over capacity, and only when the count exceeds
    /// capacity is its text set explicitly; for example, 12 items with capacity 10 show "12/10".
    /// </summary>
    private void UpdateCapacity()
    {
        int capacity = SharedLogicQuery.Armors.GetForgeCapacity();

        if (ForgeStorageModel.IsFull())
        {
            if (mForge.Definition.Upgradable == false)
            {
                mInfoText.text = Locale.Instance.GetString(STORAGE_IS_FULL_AND_UNUPGRADABLE);
            }
            else
            {
                mInfoText.text = Locale.Instance.GetString(STORAGE_IS_FULL);
            }
            
        }
        else
        {
            mInfoText.text = Locale.Instance.GetString("armory_desription_text", capacity);
        }
        
        mCapacityIndicator.SetProgress(mDataCenter.ForgeStorage.Items.Count, capacity);

        if (mDataCenter.ForgeStorage.Items.Count > capacity)
        {
            string capacityText = mDataCenter.ForgeStorage.Items.Count + "/" + capacity;
            mCapacityIndicator.SetText(capacityText);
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
    /// Acts on the first forge that MarketController reports as upgradable, then returns. When
    /// there is no such forge, an OK popup says the upgrade is unavailable.
    /// </summary>
    public static void TryUpgrade(DialogArmoryMediator currentDialog)
    {
        var queryResult = new ObjectModelQuery().GetMapObjects().WithMapItemType("forge").Result;
        Debug.Log("DLG ARMR MED: try upgrade, found " + queryResult.Count + " forges");
        foreach (IObjectModel queryResultMember in queryResult)
        {
            var forge = (ForgeMapObjectModel)queryResultMember;
            if (MarketController.I.CanUpgrade(forge))
            {
                // The forge's map view is shown through the quest hint pool only when a quest hint
                // action exists.
                if (Locator.QuestHintAction != null)
                {
                    var viewQuery = new ObjectViewQuery();
                    viewQuery.GetMapObjects().WithMapItemType(forge.Definition.MapItemType);
                    Locator.QuestHintAction.Pool.ShowMapObjectView(viewQuery.Result, false, null);
                }

                Debug.Log("DLG ARMR MED: found upgradable forge!");
                // Both handlers are declared as null first so each lambda can unsubscribe itself.
                // InitUpgrade's callback subscribes to OnStateIdChanged, and the first state
                // change swaps to OnEventProcessingComplete. That event then unsubscribes, sends a
                // Click for the forge's ItemId, and updates the capacity of currentDialog when one
                // was given.
                Action<string, Dictionary<string, object>> handleUpgradeForgeCompleted = null;
                handleUpgradeForgeCompleted = (n, p) =>
                {
                    Locator.SharedController.OnEventProcessingComplete -= handleUpgradeForgeCompleted;
                    SharedLogicCommands.Click(forge.ItemId);
                    if (currentDialog != null)
                    {
                        currentDialog.UpdateCapacity();
                    }
                };
                Action<ObjectModelStateChangedEvent> handleForgeUpgradeAccepted = null;
                handleForgeUpgradeAccepted = _ =>
                {
                    forge.OnStateIdChanged -= handleForgeUpgradeAccepted;
                    Locator.SharedController.OnEventProcessingComplete += handleUpgradeForgeCompleted;
                };
                MarketController.I.InitUpgrade(forge, () => { forge.OnStateIdChanged += handleForgeUpgradeAccepted; },
                    Locale.Instance.GetString("upgrade_dialog_forge"));
                return;
            }
        }

        GuiManager.ShowDialog<DialogYesNoMediator>().InitOK(
            Locale.Get(UPGRADE_UNAVAILABLE__POPUP_TITLE),
            Locale.Get(UPGRADE_UNAVAILABLE__SAD_TEXT),
            STORAGE_IS_FULL__CANCEL);
    }

    /// <summary>
    /// Disposes the list and strategy when present and unsubscribes the ForgeStorage and
    /// element-filter handlers added in InitCommon. It then disposes the tabs before the base
    /// cleanup.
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

        if (mDataCenter != null)
        {
            mDataCenter.ForgeStorage.ModelChanged -= ChangeItemCapacity;
        }

        EventDelegate.Remove(mElementFilter.onChange, OnElementsTabChanged);
        mCraftTabs.OnDispose();

        base.OnDispose();
    }
}
