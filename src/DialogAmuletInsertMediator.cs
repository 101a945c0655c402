/*
 * Runs an NGUI dialog for inserting amulets into the slots of one armor item and removing them.
 * Each public Init method builds the UI through InitCommonUI and wires the buttons. An armor can
 * come from InitWithArmor, the armor picker, or any armor added to forge storage while the dialog
 * is open, and each route ends in OnArmorSelected. OnArmorSelected creates an
 * AmuletSlotsController that holds the picks not yet saved. The slot grid, effect list, element
 * icons and cost widgets are then rebuilt from that controller together with the armor's already
 * inserted amulets, and the grids are repositioned once in LateUpdate. The Done buttons check for
 * element conflicts and for affordability, then save through the controller. Event subscriptions
 * are kept in fields so they can be removed again, which OnDispose does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using Assets.Scripts.GameData.ViewModels;
using Assets.Scripts.GameData.Models;
using UnityEngine;


[PlatformSpecificView(RunPlatform.All, typeof(DialogAmuletInsertMediator), "DialogAmuletInsert")]
public class DialogAmuletInsertMediator : ViewBase
{
    public enum InsertDialogState
    {
        Insert = 0,
        Clear = 1
    }
    
    [SerializeField]
	private UIButton mCloseButton;

    [SerializeField]
    private UIButton mSelectArmorButton;

    /// <summary>
    /// A label, not a button: InitCommonUI finds the UIButton among its children and stores it in
    /// DoneButton.
    /// </summary>
    [SerializeField]
    private UILabel mDoneButton;

    /// <summary>
    /// Also a label; InitCommonUI takes both DoneForRealsButton and RealsPriceLabel from its
    /// children.
    /// </summary>
    [SerializeField]
    private UILabel mDoneForRealButton;

    [SerializeField]
    private UILabel mHeaderLabel;

    [SerializeField]
    private UILabel mDialogInfoLabel;

    [SerializeField]
    private UITable mBuffsGrid;

    [SerializeField]
    private UIGrid mAmuletsGrid;

    [SerializeField]
    private UITable mCostGrid;

    [SerializeField]
    private UILabel mArmorNameLabel;

    [SerializeField]
    private TextureLoaderMediator mArmorIcon;

    [SerializeField]
    private CarouselElementList mArmorElements;

    [SerializeField]
    private RarityRatingElement mArmorRarity;

    [SerializeField]
    private UIButton mHelpButton;

    [SerializeField]
    private UILabel mBonusesHeaderLabel;

    [SerializeField]
    private UILabel mNoBonusesLabel;

    [SerializeField]
    private UILabel mCostHeader;

    private string LOCALE_INSERT_CONGRATULATIONS_TITLE = "smeltery_amulet_insert_congratulation_title";
    private string LOCALE_INSERT_CONGRATULATIONS_TEXT = "smeltery_amulet_insert_congratulation_text";

    private string COST_LABEL_LOCALE = "amulet_insert_cost";
    private string INCRUSTATION_WINDOW_DESCRIPTION = "incrustation_window_description";
    private string INCRUSTATION_WINDOW_TITLE = "incrustation_window_title";
    private string SELECT_ARMOR_BUTTON_LABEL = "select_armor_button_label";
    private string INCRUSTATION_BONUSES_HEADER_LABEL = "incrustation_bonuses_header_label";
    private string INCRUSTATION_NO_BONUSES_TEXT = "incrustation_no_bonuses_text";
    private string INCRUSTATION_NO_ARMOR = "incrustation_no_armor_text";
    private string ALL_SLOTS_IS_FULL = "all_slots_is_full";

    /// <summary>
    /// Recreated on every InitCommonUI call, so one of the Init methods must run before any Update
    /// method touches the grids.
    /// </summary>
    private TableLayoutAdapter<UILabel> _mBuffsGridAdapter;
    private GridLayoutAdapter<SelectableAmuletSlotItemMediator> _mAmuletsGridAdapter;
    private TableLayoutAdapter<CostWidget> _mCostGridAdapter;

    /// <summary>
    /// An amulet waiting for a slot. TryInsertAmulet clears it once the amulet is placed, and while
    /// it is set the armor picker marks armors whose slots are all filled.
    /// </summary>
    private int? mPickedAmuletId;

    private ArmorModel mArmor;
    private ArmorDefinition mArmorDef;
    private InsertDialogState mState;

    /// <summary>
    /// Stays null until OnArmorSelected. Only UpdateGameCurrencyCost and TryInsertAmulet check it
    /// for null; the other methods assume it is set.
    /// </summary>
    private AmuletSlotsController mAmuletSlotsController;

    private UIButton DoneButton;
    private UIButton DoneForRealsButton;
    private UILabel RealsPriceLabel;
    private UILabel mSelectArmorLabel;

    /// <summary>
    /// The slot clicked last. TryInsertAmulet uses it only when no slot is free, then resets it to
    /// -1.
    /// </summary>
    private int mCurrentSlotId;

    /// <summary>
    /// Stored so that the same delegate instance can later be removed from ForgeStorage.ItemAdded.
    /// </summary>
    private Action<ForgeStorageItemModel> mOnArmorForgedAction;
    private Action<ForgeStorageItemModel> mOnAmuletForgedAction;
    
    /// <summary>
    /// Set whenever a grid is rebuilt; LateUpdate repositions all three grids once and clears the
    /// flag.
    /// </summary>
    private bool updateLayouts;

    /// <summary>
    /// Filled lazily by RemoveAmulet from the models pool.
    /// </summary>
    private ForgeMapObjectModel mForge;

    public DialogAmuletInsertMediator()
    {
    }

    /// <summary>
    /// Clears the mappings held in Events before mapping, so calling this again (as ArmorPicker
    /// does) does not stack handlers on the buttons.
    /// </summary>
    private void SetupBasicEvents()
    {
        Events.UnmapAll();
        Events.Map(mCloseButton.onClick, Close);
        Events.Map(DoneButton.onClick, DoneClick);
        Events.Map(DoneForRealsButton.onClick, DonForRealsClick);
        Events.Map(mSelectArmorButton.onClick, SelectArmor);
        Events.Map(mHelpButton.onClick, OnHelpClick);
    }

    ///<summary>Call this to init empty dialog: armor not specified, no amulets</summary> 
    public void InitEmpty()
    {
        // UI first, because it creates the adapters and finds the buttons that the calls below
        // use.
        InitCommonUI();
        UpdateBonusesHeader(false);
        mArmorRarity.gameObject.SetActive(mArmor != null);

        SetupBasicEvents();
        // With -1, no widget passes the ==0 or >0 checks, so Done, the reals price and the reals
        // button are all hidden; the cost grid is hidden too while there is no controller.
        UpdateBuyButtonsState(-1);
    }
    ///<summary>Call this to init dialog with armor selected: probably called from armor banner 'incrustate' button</summary> 
    public void InitWithArmor(int armorId)
    {
        InitCommonUI();
        // SetArmor must come before OnArmorSelected, which reads mArmor.TypeId. InitCommonUI
        // already created the adapters that OnArmorSelected fills.
        SetArmor(DataCenter.ForgeStorage.Items[armorId] as ArmorModel);
        mArmorRarity.gameObject.SetActive(true);

        SetupBasicEvents();

        OnArmorSelected();
        // Runs after OnArmorSelected, so the buttons end up in the -1 state until a slot change
        // calls UpdateBuyButtonsState(0).
        UpdateBuyButtonsState(-1);
    }

    ///<summary>Call this to init dialog with amulet set, but without armor selected</summary> 
    public void InitWithAmulet(int amuletId)
    {
        // Set before InitCommonUI. TryInsertAmulet consumes it only once an armor is chosen and a
        // controller exists.
        mPickedAmuletId = amuletId;
        InitCommonUI();
        UpdateBonusesHeader(false);
        // hide armor rarity if no armor selected
        mArmorRarity.gameObject.SetActive(mArmor != null);

        SetupBasicEvents();

        // Only true if an armor was set earlier on this instance; the picked amulet is then placed
        // right away.
        if (mArmor != null)
            OnArmorSelected();

        UpdateBuyButtonsState(-1);
    }

    private void InitCommonUI()
    {
        _mBuffsGridAdapter = new TableLayoutAdapter<UILabel>(mBuffsGrid);
        _mAmuletsGridAdapter = new GridLayoutAdapter<SelectableAmuletSlotItemMediator>(mAmuletsGrid);
        _mCostGridAdapter = new TableLayoutAdapter<CostWidget>(mCostGrid);

        mDialogInfoLabel.text = Locale.Instance.GetString(INCRUSTATION_WINDOW_DESCRIPTION);
        mHeaderLabel.text = Locale.Instance.GetString(INCRUSTATION_WINDOW_TITLE);

        // This label sits inside the select-armor button and is hidden by OnArmorSelected once an
        // armor is set.
        mSelectArmorLabel = mSelectArmorButton.GetComponentInChildren<UILabel>();
        mSelectArmorLabel.text = Locale.Instance.GetString(SELECT_ARMOR_BUTTON_LABEL);

        mBonusesHeaderLabel.text = Locale.Instance.GetString(INCRUSTATION_BONUSES_HEADER_LABEL);
        // Starts with the no-armor text; OnArmorSelected switches it to the no-bonuses text.
        mNoBonusesLabel.text = Locale.Instance.GetString(INCRUSTATION_NO_ARMOR);
        mCostHeader.text = Locale.Instance.GetString(COST_LABEL_LOCALE);

        DoneButton = mDoneButton.gameObject.GetComponentInChildren<UIButton>();
        DoneForRealsButton = mDoneForRealButton.GetComponentInChildren<UIButton>();
        RealsPriceLabel = mDoneForRealButton.GetComponentInChildren<UILabel>();

        // Stays hidden until UpdateGameCurrencyCost finds placed amulets.
        NGUITools.SetActive(mCostHeader.gameObject, false);

        Disabler.SetActive(false, mArmorNameLabel);

        mArmorElements.SetElements(0, ElementIconType.MarketIcon);

        mDoneButton.text = Locale.Instance.GetString("smeltery_screen_install_amulet_button");
        mDoneForRealButton.text = Locale.Instance.GetString("eject_all_amulets_cost");

        // From here on, every armor added to forge storage becomes the selected armor, and every
        // amulet added is inserted automatically.
        InitAutoSetArmor();
        InitAutoInsertAmulet();
    }

    /// <summary>
    /// Returns early for the same reference, so subscriptions are not redone. Unsubscribing must
    /// happen before mArmor is replaced, because the handler is removed from the storage entry
    /// found by the old armor's ItemId. A null armor leaves only the storage ItemAdded handlers
    /// registered.
    /// </summary>
    public void SetArmor(ArmorModel newArmor)
    {
        if (mArmor == newArmor)
            return;
        UnsubscribeModelEvents();

        mArmor = newArmor;

        SubscribeModelEvents();
    }

    private void SubscribeModelEvents()
    {
        if (mArmor != null)
        {
            // The handler is attached to the forge storage entry for this ItemId, not to the
            // mArmor reference itself.
            ForgeStorageItemModel im = DataCenter.ForgeStorage.Items[mArmor.ItemId];
            im.ModelUpdated += OnUpdateArmorModel;
        }
        // Both ItemAdded handlers were removed by UnsubscribeModelEvents and are registered again
        // here.
        InitAutoSetArmor();
        InitAutoInsertAmulet();
    }

    private void InitAutoInsertAmulet()
    {
        // Removes the previous delegate first, so repeated calls leave a single subscription.
        UnInitAmuletAutoInsert();

        mOnAmuletForgedAction = fsim =>
        {
            AmuletModel m = fsim as AmuletModel;
            // Items that are not amulets are ignored here; the armor handler deals with armors.
            if (m == null)
                return;
            // If no armor has been chosen yet, TryInsertAmulet only stores the id as pending.
            TryInsertAmulet(m.ItemId);
        };
        DataCenter.ForgeStorage.ItemAdded += mOnAmuletForgedAction;
    }
    
    private void InitAutoSetArmor()
    {
        UnInitArmorAutoSet();

        mOnArmorForgedAction = (fsim) =>
        {
            ArmorModel m = fsim as ArmorModel;
            if (m == null)
                return;
            // SetArmor re-registers both ItemAdded handlers, including this one, and
            // OnArmorSelected then rebuilds the whole view.
            SetArmor(m);
            OnArmorSelected();
        };
        DataCenter.ForgeStorage.ItemAdded += mOnArmorForgedAction;
    }

    private void UnInitAmuletAutoInsert()
    {
        // The field keeps the old delegate after removal; removing a delegate that is not
        // subscribed has no effect in C#.
        if (this.mOnAmuletForgedAction != null)
            this.DataCenter.ForgeStorage.ItemAdded -= this.mOnAmuletForgedAction;
    }

    private void UnInitArmorAutoSet()
    {
        if (this.mOnArmorForgedAction != null)
            this.DataCenter.ForgeStorage.ItemAdded -= this.mOnArmorForgedAction;
    }

    private void UnsubscribeModelEvents()
    {

        if (mArmor != null)
        {
            ForgeStorageItemModel im = DataCenter.ForgeStorage.Items[mArmor.ItemId];
            im.ModelUpdated -= OnUpdateArmorModel;
        }
        UnInitAmuletAutoInsert();
        UnInitArmorAutoSet();
    }

    /// <summary>
    /// Raised by the storage entry of the current armor, for example after a save or a removal, and
    /// rebuilds the slots and the effects.
    /// </summary>
    private void OnUpdateArmorModel()
    {
        UpdateSlots();
        UpdateArmorEffects();
    }

    /// <summary>
    /// Builds one grid item for each available slot index from 0 to AvailableSlots-1. A slot
    /// already filled on the armor shows its amulet as not user selected. Otherwise the slot shows
    /// the controller's pending amulet, or nothing. Example: with 3 slots, slot 1 filled on the
    /// armor and a pending pick in slot 0, slot 0 is highlighted, slot 1 is plain and slot 2 is
    /// empty.
    /// </summary>
    private void UpdateSlots()
    {
        _mAmuletsGridAdapter.Clear();

        int availableSlots = mAmuletSlotsController.AvailableSlots;

        if (availableSlots == 0)
            return;

        for (int i = 0; i < availableSlots; i++)
        {
            AmuletDefinition amuletDef = null;
            bool userSelected = true;
            if (!mArmor.Slots.ContainsKey(i))
            {
                AmuletModel amulet = mAmuletSlotsController.GetAmulet(i);

                if (amulet != null)
                    amuletDef = DataCenter.Definitions.Amulets.GetAmulet(amulet.TypeId);
            }
            else
            {
                amuletDef = DataCenter.Definitions.Amulets.GetAmulet(mArmor.Slots[i].TypeId);
                userSelected = false;
            }

            this.AddAmuletSlot(amuletDef, i, userSelected);
        }

        updateLayouts = true;

        UpdateArmorElements();
    }

    override public void LateUpdate() 
    {
        base.LateUpdate();
        // Repositions once per frame no matter how many rebuilds happened in that frame.
        if (updateLayouts)
        {
            _mAmuletsGridAdapter.Reposition();
            _mBuffsGridAdapter.Reposition();
            _mCostGridAdapter.Reposition();
            updateLayouts = false;
        }
    }

    private void UpdateArmorEffects()
    {
        _mBuffsGridAdapter.Clear();

        // Keyed by slot index, so the effect list follows slot order. Add throws if the same slot
        // is both filled on the armor and holds a pending pick in the controller.
        SortedDictionary<int, string> amuletIds = new SortedDictionary<int, string>();
        
        foreach (var insertedAmulet in this.mArmor.Slots)
            amuletIds.Add(insertedAmulet.Key, insertedAmulet.Value.TypeId);

        foreach (KeyValuePair<int, string> amuletIdKv in this.mAmuletSlotsController.GetAmuletSlots())
            amuletIds.Add(amuletIdKv.Key, amuletIdKv.Value);

        List<string> amuletsIds = amuletIds.Values.ToList();

        var dict = mAmuletSlotsController.GetAmuletSlots();

        ArmorAmuletsEffects amuletEffects = SharedLogicQuery.Instance.Amulets.GetAmuletsEffects(amuletsIds);
        var amuletEffectsList = amuletEffects.GetEffectsDescriprionsList();

       
        // A null or empty list counts as no bonus and shows the no-bonuses label instead of the
        // header.
        bool isThereAnyBonus  = amuletEffectsList != null && amuletEffectsList.Count > 0;

        if (isThereAnyBonus)
            foreach (var amuletEffect in amuletEffectsList)
            {
                CreateAmuletBuff(amuletEffect);
            }

        UpdateBonusesHeader(isThereAnyBonus);

        updateLayouts = true;
    }

    private void UpdateBonusesHeader(bool isThereAnyBonus)
    {
        // Exactly one of the two labels is active.
        NGUITools.SetActive(mBonusesHeaderLabel.gameObject, isThereAnyBonus);
        NGUITools.SetActive(mNoBonusesLabel.gameObject, !isThereAnyBonus);
    }
    
    private void CreateAmuletBuff(string effect)
    {
        UILabel lbl = _mBuffsGridAdapter.AddElement();
        lbl.text = effect;
    }

    private void AddAmuletSlot(AmuletDefinition amuletDef, int slot, bool userSelected)
    {
        // Needs mArmorDef, which OnArmorSelected sets. Slot indices below this count are element
        // slots, so with count 2, slots 0 and 1 are initialised with true and slot 2 with false.
        int count = SharedLogicQuery.Instance.Armors.GetElementSlotsCount(mArmorDef.Elements);

        SelectableAmuletSlotItemMediator slotItem = _mAmuletsGridAdapter.AddElement();

        slotItem.Init(amuletDef, slot, count > slot);

        // Only pending picks, which are user selected and have a definition, are marked and
        // highlighted.
        slotItem.Selected = userSelected && amuletDef != null;

        if (userSelected && amuletDef != null)
        {
            NGUIHelper.Highlight(slotItem.gameObject);
        }
        else
        {
            // Any WidgetBlinker on slots that are not pending picks is destroyed.
            WidgetBlinker wb = (slotItem.gameObject == null) ? null : slotItem.gameObject.GetComponent<WidgetBlinker>();
            if (wb != null)
                UnityEngine.Object.Destroy(wb);
        }
        UIButton b = slotItem.GetComponentInChildren<UIButton>();
        // Replacing the onClick list drops earlier handlers on this button before this slot's
        // handler is mapped. The lambda captures this call's slot and slotItem.
        b.onClick = new List<EventDelegate>();
        Events.Map(b.onClick, () => OnAmuletSlotSelected(slot, slotItem));
    }

    private void OnAmuletSlotSelected(int slot, SelectableAmuletSlotItemMediator slotItem)
    {
        // Recorded before the forge check, so TryInsertAmulet can fall back to this slot even if
        // the check returns early.
        mCurrentSlotId = slot;

        if (ForgeHelper.HelpUserHasNoForge()) return;

        if (IsAmuletIncrusted(slotItem))
        {
            AmuletDefinition amulet = GetIncrustedAmuletDef(slotItem);
            GameCurrency cost = amulet.RemoveCost.Cost;
            DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            // Declared before it is assigned so that the lambda can remove itself; the confirm
            // handler runs once.
            Action<bool> onConfirm = null;
            onConfirm = (b) =>
            {
                dialog.OnConfirm -= onConfirm;
                // If the player cannot pay, the not-enough-currency dialog is shown with Close as
                // its callback; otherwise the amulet is removed from the clicked slot.
                if (this.DataCenter.PlayerModel.PlayerValues < cost)
                    MarketController.I.ShowNotEnoughCurrencyDialog(cost, Close);
                else
                    this.RemoveAmulet(slotItem.Slot);
               
            };
            dialog.OnConfirm += onConfirm;


            List<string> effects = SharedLogicQuery.Instance.Amulets.GetAmuletsEffects(new List<string> {amulet.TypeId}).
                GetEffectsDescriprionsList();

            // The removal text comes first, followed by one line for each effect of this amulet,
            // joined with "\n\r".
            string [] splitedDescription = new [] {Locale.Instance.GetString("remove_amulet_text")}.Concat(effects).ToArray();

            dialog.InitYesNo(Locale.Instance.GetString("remove_amulet_title"),
                    string.Join("\n\r", splitedDescription),
                    Locale.Instance.GetString("remove_amulet_cost_text"), cost, string.Empty, false, "yes", "no", true);
        }
        else
        {
            DialogArmoryMediatorBase dialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
            dialog.IsProposeWearOnCraftReady = false;
            dialog.InitStorage(this.DataCenter.ModelsPool.GetForge(), ForgeItemTypes.Amulet, 0,
                     new ForgeItemPicker().StoreAmulet((sad) => {
                         // A null pick passes -1 to the controller as the amulet id.
                         int amuletId = sad == null? -1: sad.GetItemId(0);
                         this.mAmuletSlotsController.Add(slotItem.Slot, amuletId, true);
                         UpdateSlots();
                         UpdateArmorEffects();
                         // A pick now exists, so state 0 shows the Done button.
                         UpdateBuyButtonsState(0);
                         return true;
                     }),
                     new ForgeItemFilter().StoreAmulet(amulet =>
                     {
                         // An amulet stack is offered only while fewer amulets of its definition
                         // are placed than the stack holds; with Amount 2 and 2 already placed,
                         // the filter returns false.
                         int count = this.mAmuletSlotsController.CountAmuletsOfDef(amulet.Definition);
                         return count < amulet.Amount;
                     }), true);

            dialog.ItemContext.Add(objs => 
            {
                // Hides amulets that the controller has already placed.
                DialogArmoryMediatorBase.ItemContextFactory.RemoveInstalledIds(objs, mAmuletSlotsController.GetAmulestIds);
            });
            dialog.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.ChangeButtonText);
            dialog.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.DisableButtons);

            // Registers the ItemAdded auto-insert again while the picker is open.
            InitAutoInsertAmulet();
        }
    }

    private bool IsAmuletIncrusted(SelectableAmuletSlotItemMediator slotItem)
    {
        // True only if the armor has the key and the value stored under it is not null.
        return mArmor.Slots.ContainsKey(slotItem.Slot) && mArmor.Slots[slotItem.Slot] != null;
    }

    private AmuletDefinition GetIncrustedAmuletDef(SelectableAmuletSlotItemMediator slotItem)
    {
        ArmorModel.InsertedAmulet amuletItem = this.mArmor.Slots[slotItem.Slot];
        AmuletDefinition amuletDef = this.DataCenter.Definitions.Amulets.GetAmulet(amuletItem.TypeId);
        return amuletDef;

    }

    private bool IsAmuletReadyToInsert(SelectableAmuletSlotItemMediator slotItem)
    {
        return this.mAmuletSlotsController.GetAmulet(slotItem.Slot) != null;
    }

    /// <summary>
    /// Requires mArmor to be set. A new controller is created for each call, so picks made for the
    /// previous armor are dropped.
    /// </summary>
    private void OnArmorSelected()
    {
        mArmorDef = this.DataCenter.Definitions.GetDefinition<ArmorDefinition>(mArmor.TypeId);

        mArmorIcon.LoadTexture(mArmorDef.IconId);

        // Always true at this point, because mArmor was already dereferenced above.
        mArmorRarity.gameObject.SetActive(mArmor != null);
        mArmorRarity.SetRarity(mArmorDef.Rarity);

        mArmorNameLabel.text = mArmorDef.Name;
        mAmuletSlotsController = new AmuletSlotsController(mArmor, DataCenter);

        mNoBonusesLabel.text = Locale.Instance.GetString(INCRUSTATION_NO_BONUSES_TEXT);

        UpdateArmorElements();
        // Runs before the count below, so a pending amulet placed here is included in it.
        TryInsertAmulet();

        bool noAmuletsToRecieve = mAmuletSlotsController.GetAmulestIds().Count == 0;

        // -1 hides every buy widget; 0 shows Done once there is at least one pick.
        UpdateBuyButtonsState(noAmuletsToRecieve ? -1 : 0);
        UpdateSlots();
        UpdateArmorEffects();

        Disabler.SetActive(mArmorNameLabel, true);

        NGUITools.SetActive(mSelectArmorLabel.gameObject, mArmor == null);
    }


    /// <summary>
    /// Only amulets in element slots (index below the armor's element slot count) change the
    /// armor's elements. For example, with a count of 2, a pick in slot 0 and an inserted amulet in
    /// slot 1 both count, while slot 2 is ignored.
    /// </summary>
    private void UpdateArmorElements()
    {
        int basicElementsCount = SharedLogicQuery.Instance.Armors.GetElementSlotsCount(mArmorDef.Elements);

        List<string> amuletIds = 
            (from slot in this.mAmuletSlotsController.Amulets where slot.Key < basicElementsCount select this.mAmuletSlotsController.GetAmulet(slot.Key).TypeId).ToList();

        amuletIds.AddRange(
            (from amulet in mArmor.Slots where amulet.Key < basicElementsCount select amulet.Value.TypeId)
            );

        // The armor definition's elements and the type ids are combined here into the value shown
        // by the element icons.
        int amuletElements = SharedLogicQuery.Instance.Amulets.ApplyAmuletElements(mArmorDef.Elements, amuletIds);
        
        mArmorElements.SetElements(amuletElements, ElementIconType.MarketIcon);
    }

    /// <summary>
    /// A call without an argument reuses the pending id. The amulet goes into the first free slot,
    /// or else into the slot clicked last; if neither exists it stays pending. Without a
    /// controller, only the cost grid is hidden.
    /// </summary>
    public void TryInsertAmulet(int? amuletId = null)
    {
        if (amuletId != null)
            mPickedAmuletId = amuletId;
        
        if (mPickedAmuletId != null && mAmuletSlotsController != null)
        {
            AmuletModel amulet =
                this.DataCenter.ForgeStorage.Items.Values.OfType<AmuletModel>()
                    .FirstOrDefault(x => x.ItemId == this.mPickedAmuletId.Value);

            int slots = mAmuletSlotsController.AvailableSlots;

            // Returns before mCurrentSlotId is reset, and the id stays pending.
            if (slots == 0)
                return;

            List<int> freeSlots = mAmuletSlotsController.GetFreeSlots().ToList();

            if (freeSlots.Count > 0)
            {
                // With free slots [1, 2], the amulet goes into slot 1.
                int firstFreeSlotIdx = freeSlots.First();
                this.mAmuletSlotsController.Add(firstFreeSlotIdx, amulet.ItemId, false);
                mPickedAmuletId = null;
            }
            else if (mCurrentSlotId != -1)
            {
                // Overwrites whatever pick the clicked slot held.
                this.mAmuletSlotsController.Add(mCurrentSlotId, amulet.ItemId, false);
                mPickedAmuletId = null;
            }
            UpdateSlots();
            UpdateArmorEffects();
            UpdateBuyButtonsState(0);
        }
        else
        {
            // hide cost
            NGUITools.SetActive(mCostGrid.gameObject, false);
        }
        // Runs on every path except the early return, so a click is used only by the next
        // insertion attempt.
        mCurrentSlotId = -1;
    }

    /// <summary>
    /// Opens the storage picker for armors; choosing one goes through ArmorPicker.
    /// </summary>
    private void SelectArmor()
    {
        if (ForgeHelper.HelpUserHasNoForge()) return;

        ForgeMapObjectModel forge = DataCenter.ModelsPool.GetForge();

        DialogArmoryMediatorBase dialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
        dialog.IsProposeWearOnCraftReady = false;
        dialog.InitStorage(forge, ForgeItemTypes.Armor, 0,
                    new ForgeItemPicker().StoreArmor((sad) => ArmorPicker(sad.FirstArmorModel())),
            new ForgeItemFilter().StoreArmor(
                 (storeArmorData) =>
                 {
                     if (mPickedAmuletId != null)
                     {
                         ArmorModel armorModel = storeArmorData.FirstArmorModel();
                         // With a pending amulet, an armor with 2 slots and 2 filled gets a
                         // disable reason but is still listed.
                         if (armorModel.AvailableSlots <= armorModel.Slots.Count)
                             storeArmorData.DisableReason = Locale.Get(ALL_SLOTS_IS_FULL);
                     }

                     if (mArmor == null)
                         return true;
                     // The current armor is removed from the entry, and the entry is hidden once
                     // nothing is left in it.
                     storeArmorData.RemoveIds(new[] { this.mArmor.ItemId });
                     return storeArmorData.Amount != 0;
                 }), true);

        dialog.ItemContext.Add(objs =>
        {
            DialogArmoryMediatorBase.ItemContextFactory.RemoveInstalledIds(objs,
                () => mArmor == null? new List<int>(): new List<int>() { mArmor.ItemId });
        });
        dialog.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.ChangeButtonText);
        dialog.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.DisableButtons);

        InitAutoSetArmor();
    }

    /// <summary>
    /// Returns false for a null armor. The buttons are remapped before OnArmorSelected builds the
    /// slot buttons.
    /// </summary>
    private bool ArmorPicker(ArmorModel armor)
    {
        SetArmor(armor);
        if (this.mArmor == null)
            return false;
        SetupBasicEvents();

        this.OnArmorSelected();
        return true;
    }

    /// <summary>
    /// -1 hides every buy widget, 0 shows only Done, and a value above 0 shows the reals button and
    /// its price. The callers here pass only -1 or 0.
    /// </summary>
    private void UpdateBuyButtonsState(int realsCost)
    {
        NGUITools.SetActive(mDoneButton.gameObject, realsCost == 0);
        NGUITools.SetActive(RealsPriceLabel.gameObject, realsCost > 0);
        NGUITools.SetActive(DoneForRealsButton.gameObject, realsCost > 0);

        if (realsCost > 0)
            RealsPriceLabel.text = Locale.Instance.GetString("insert_amulets_reals_cost", realsCost);

        UpdateGameCurrencyCost();
    }

    /// <summary>
    /// Hidden while there is no controller or no placed amulet. Otherwise one widget is added per
    /// cost entry: "game_balance" uses the money icon and compares against GameBalance, and any
    /// other key is treated as a resource, with the player's amount compared against the cost.
    /// </summary>
    private void UpdateGameCurrencyCost()
    {
        bool noAmulets = (mAmuletSlotsController == null || mAmuletSlotsController.GetAmulestIds().Count == 0);

        NGUITools.SetActive(mCostHeader.gameObject, !noAmulets);
        NGUITools.SetActive(mCostGrid.gameObject, !noAmulets);

        if (noAmulets)
            return;

        GameCurrency amuletIncrustCost = mAmuletSlotsController.GetAmuletsInsertGameMoneyCost();

        _mCostGridAdapter.Clear();

        foreach (KeyValuePair<string, long> cost in amuletIncrustCost)
        {
            CostWidget costWidget = _mCostGridAdapter.AddElement();
            if (cost.Key == "game_balance")
            {
                costWidget.SetAtlasIcon("icon_money_mini");
                costWidget.SetCost(cost.Value, DataCenter.PlayerModel.GameBalance >= cost.Value);
            }
            else
            {
                costWidget.SetIcon(DataCenter.Definitions.Resources[cost.Key].IconId);
                costWidget.SetCost(DataCenter.PlayerModel.Resources[cost.Key], cost.Value);
            }
        }

        updateLayouts = true;
    }

    private void ShowCongratulationsDialog(ArmorSnapshot snapshot = null)
    {
        // When this OK dialog is disposed, the armor info dialog opens with the given snapshot and
        // this dialog closes.
        DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        dialog.InitOK(Locale.Instance.GetString(LOCALE_INSERT_CONGRATULATIONS_TITLE), Locale.Instance.GetString(LOCALE_INSERT_CONGRATULATIONS_TEXT), "close");
        dialog.OnDisposeAction += () =>
        {
            DialogArmorInfoMediator d = GuiManager.I.ShowDialog<DialogArmorInfoMediator>();
            d.Init(mArmor, snapshot);
            Close();
        };
    }

    private void CheckAmuletElements(Action<bool> _onAccepted)
    {
        List<ElementsDefinition> armorElements = ElementsHelper.GetElementsListByMask(mArmor.Elements);
        IEnumerable<ElementsDefinition> amuletElements = new List<ElementsDefinition>();
        // Only slots 0 and 1 are checked, and fewer if the armor has fewer slots. The elements of
        // their pending amulets are collected and intersected with the armor's elements.
        for (int i = 0; i < Math.Min(2, mArmor.AvailableSlots); i++)
        {
            var amuletModel = mAmuletSlotsController.GetAmulet(i);

            if (amuletModel != null)
                amuletElements =
                    amuletElements.Union(ElementsHelper.GetElementsListByMask(amuletModel.Definition.Elements)).
                        ToList();
        }

        IEnumerable<ElementsDefinition> sameElements = armorElements.Intersect(amuletElements).ToList();         

        // Example: a fire armor and a fire-and-water amulet in slot 0 give {fire}, so the conflict
        // dialog opens.
        bool amuletsElementConflict = sameElements.Any();

        if (amuletsElementConflict)
        {
            DialogYesNoMediator d = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            d.OnConfirm += _onAccepted;
            // On No, every pending amulet in any available slot that shares a conflicting element
            // is removed, not only those in slots 0 and 1, and the view is rebuilt.
            d.OnCancel += () =>
            {
                for (int slotIdx = 0; slotIdx < mArmor.AvailableSlots; slotIdx++)
                {
                    AmuletModel amulet = mAmuletSlotsController.GetAmulet(slotIdx);
                    if (amulet == null)
                        continue;

                    List<ElementsDefinition> armorAmuletElements = ElementsHelper.GetElementsListByMask(amulet.Definition.Elements);

                    if (sameElements.Intersect(armorAmuletElements).Any())
                        mAmuletSlotsController.Remove(slotIdx);                    
                }
                UpdateSlots();
                UpdateArmorEffects();
                UpdateBuyButtonsState(0);
            };                       

            d.InitYesNo(Locale.Get("amulet_label"),
                Locale.Get("amulet_insert_same_elements", Locale.Get(sameElements.First().Name)),
                Locale.Get("yes"), Locale.Get("no"));
        }
        else
        {
            _onAccepted(true);
        }
    }



    private void DoneClick()
    {
        // After the element check, the insert cost is read from the controller. If the player can
        // pay, the picks are saved and the congratulations dialog gets a snapshot taken after the
        // save. Otherwise confirming opens the market on Gold when the cost includes game_balance,
        // and on Reals when it does not.
        CheckAmuletElements((b) =>
        {
            var c = mAmuletSlotsController.GetAmuletsInsertGameMoneyCost();

            if (Locator.Player.CanBuy(c))
            {
                Save(false);
                ShowCongratulationsDialog(ArmorSnapshot.GetArmorSnapshot(mArmor));
            }
            else
            {
                bool isGold = c.Get("game_balance") > 0;
                DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();

                dialog.InitNotEnoughResource(c, string.Empty);
                dialog.OnConfirm += answer => GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(
                    MarketCategories.Treasures,
                    isGold ? MarketCategoriesFilters.Gold : MarketCategoriesFilters.Reals, null);
            }
        });
    }

    private void DonForRealsClick()
    {
        // Same flow as DoneClick, but it saves with forReals true and shows no snapshot.
        CheckAmuletElements((b) =>
        {
            var c = mAmuletSlotsController.GetAmuletsInsertGameMoneyCost();

            if (Locator.Player.CanBuy(c))
            {
                Save(true);
                ShowCongratulationsDialog();
            }
            else
            {
                bool isGold = c.Get("game_balance") > 0;
                DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();

                dialog.InitNotEnoughResource(c, string.Empty);
                dialog.OnConfirm += answer => GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init(
                    MarketCategories.Treasures,
                    isGold ? MarketCategoriesFilters.Gold : MarketCategoriesFilters.Reals, null);
            }
        });
    }

    private void Save(bool forReals)
    {
        if (mAmuletSlotsController != null)
        {
            // While SaveAmulets runs, the ModelUpdated and ItemAdded handlers of this dialog are
            // detached; they are attached again afterwards.
            UnsubscribeModelEvents();

            mAmuletSlotsController.SaveAmulets(mArmor.ItemId, forReals);

            SubscribeModelEvents();
        }
    }

    public override ViewType ViewType
    {
        get
        {
            return global::ViewType.Dialog;
        }
    }

    protected override void OnDispose()
    {
        // Detaches the armor and storage handlers so that they do not outlive the view.
        UnsubscribeModelEvents();
        base.OnDispose();
    }

    private void RemoveAmulet(int _slotIdx)
    {
        // Auto-insert is turned off during removal. If no forge is found, the method returns
        // without turning it back on.
        this.UnInitAmuletAutoInsert();
        if (this.mForge == null)
        {
            this.mForge = this.DataCenter.ModelsPool.GetForge();
            if (this.mForge == null)
                return;
        }
        // The removal command runs for the current armor and the given slot inside the forge
        // upgrade check, with pickers that lead back to ArmorPicker.
        ForgeHelper.CheckForUpgrage(this.mForge, () =>
        {
            SharedLogicCommands.RemoveAmulet(mArmor.ItemId, _slotIdx, true);
        }, new ForgeItemPicker().StoreArmor((sad) => ArmorPicker(sad.FirstArmorModel())).
            CraftArmor(cad => ArmorPicker(cad.ArmorModel)), ForgeItemTypes.Armor);

        this.InitAutoInsertAmulet();
    }

    private void OnHelpClick()
    {
        // Shows the help dialog with its description and title locale keys.
        var d = GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this);
        d.Init("helper_amulet_insert_description", "incrustation_help_title");
    }
}
