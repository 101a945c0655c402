/*
 * Runs the armor augmentation dialog. Slot 0 holds the target armor and slots 1–4 hold armors
 * sacrificed into it. Picking a slot opens an armory dialog that hides armors already placed.
 * Choosing an armor fills the slot, and so does any armor added to forge storage while that pick
 * subscription is live. Each change recomputes the cost label, the level bar and the button state.
 * Augmenting checks the real-balance shortfall, may ask for payment and a confirmation, then runs
 * the command, shows result and unlock dialogs, and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Gui;
using Garsatia.Core.Config;
using Assets.Scripts;
using UnityEngine;
using Assets.Scripts.GameData.ViewModels;

[PlatformSpecificView(RunPlatform.All, typeof(DialogSmelteryAugmentMediator), "DialogSmelteryAugment")]
public class DialogSmelteryAugmentMediator : ViewBase
{
    [SerializeField] private GameObject mCentralGroup;
    /// <summary>
    /// Shown only while slot 0 holds an armor, through ShowPeripherialSlots.
    /// </summary>
    [SerializeField] private GameObject mPeripherialGroup;
    [SerializeField] TextureLoaderMediator[] mPickArmorTexture;
    [SerializeField] UIButton[] mPickArmorButton;
    [SerializeField] UILabel[] mPickArmorLabel;
    [SerializeField] UILabel mMoneyCostLabel;
    [SerializeField] LabeledButton mAugmentButton;
    [SerializeField] UIButton mCloseButton;
    [SerializeField] UIButton mHelpButton;
    [SerializeField] UILabel mDialogTitle;
    [SerializeField] UILabel mDialogLabel;
    [SerializeField] FilledProgressBar mArmorLevelProgressBar;
    [SerializeField] UILabel mArmorLevelLabel;
    [SerializeField] private RarityRatingElement[] mRarity;

    /// <summary>
    /// Every serialized per-slot array must have at least this many entries, because Init indexes
    /// each one from 0 to MAX_SLOTS-1.
    /// </summary>
    private const int MAX_SLOTS = 5;
    private const string LOCALE_NOT_ENOUGH_RES_TITLE = "not_enough_resources_title";
    private const string LOCALE_BUY_FOR = "buy_substitution_dragon_2";
    private const string LOCALE_AUGMENT = "smeltery_dialog_augment_for_real_confirm_text";
    private const string LOCALE_ARMOR_LEVEL = "smeltery_augment_armor_level";
    private const string LOCALE_PICK_ARMOR = "smeltery_pick_armor";
    private const string LOCALE_SMELTERY_AUGMENT_TITLE = "smeltery_dialog_augment_title";
    private const string LOCALE_SMELTERY_AUGMENT_LABEL = "smeltery_dialog_augment_label";
    private const string LOCALE_SMELTERY_AUGMENT_BUTTON = "smeltery_dialog_augment_button";
    private const string LOCALE_DAM_PICK = "smeltery__dialog_armory_mediator__pick_text";
    private const string LOCALE_HELP_HEADER = "smeltery_augment_help_header";
    private const string LOCALE_SPARE_ARMOR_FOR_AUGMENTATION = "smeltery_augment_do_you_want_to_spare_the_armors";
    private const string LOCALE_SPARE_ARMOR_FOR_AUGMENTATION_TITLE = "smeltery_augment_do_you_want_to_spare_the_armors_title";
    private const string ARMOR_HAVE_MAX_LEVEL = "armor_have_max_level";

    private const string LOCALE_HELP_CONTENT = "smeltery_augment_help_text";
    private const string LOCALE_ASK_CONFIRMATION_TO_SPARE_ARMORS = "confirmation_ask_spare_armors_for_augmentation";

    /// <summary>
    /// Kept so the previous ItemAdded subscription can be removed before a new one is added and
    /// again on dispose. At most one handler is live at a time.
    /// </summary>
    private Action<ForgeStorageItemModel> mOnArmorForgedAction;
    
    /// <summary>
    /// Keyed by slot index. Key 0 is the armor being augmented and keys 1–4 are the sacrifices.
    /// </summary>
    private Dictionary<int, ArmorSlot> mSlot;
    /// <summary>
    /// Written by UpdateCostLabel and read by OnAugmentButton, so the augment uses whatever cost
    /// was last computed when a slot changed.
    /// </summary>
    private int mBaseCost;

    /// <summary>
    /// Must run before any other member, because mSlot is created here and every other method reads
    /// it.
    /// </summary>
    public void Init(SmelteryMapObjectModel smop, ArmorModel initArmorModel = null)
    {
        mDialogTitle.text = Locale.Get(LOCALE_SMELTERY_AUGMENT_TITLE);
        mDialogLabel.text = Locale.Get(LOCALE_SMELTERY_AUGMENT_LABEL);
        mAugmentButton.Label.text = Locale.Get(LOCALE_SMELTERY_AUGMENT_BUTTON);

        mSlot = new Dictionary<int, ArmorSlot>();

        for (int i = 0; i < MAX_SLOTS; i++)
        {
            // The for-loop variable is shared across iterations, so each button lambda captures
            // its own copy instead of the final value of i.
            int j = i;
            mSlot.Add(i, new ArmorSlot(j, mPickArmorTexture[j], mPickArmorButton[j], mPickArmorLabel[j], mRarity[j]));
            mPickArmorLabel[j].text = Locale.Get(LOCALE_PICK_ARMOR);

            AddButtonAction(mPickArmorButton[i], () => OnPickArmor(j));
            mPickArmorTexture[j].Unload();

            Disabler.SetActive(mPickArmorLabel[j], true);
            Disabler.SetActive(mRarity[j], false);
        }

        AddButtonAction(mAugmentButton, OnAugmentButton);
        AddButtonAction(mCloseButton, Close);
        AddButtonAction(mHelpButton, OnHelpClick);

        // Starts disabled. UpdateButtonState enables it once two slots are filled.
        Disabler.SetActive(false, mAugmentButton);
        UpdateCostLabel();

        // An optional preselected armor goes straight into the target slot, which also reveals the
        // sacrifice slots.
        if (initArmorModel != null)
        {
            SetArmor(0, initArmorModel);
        }

        ShowPeripherialSlots(initArmorModel != null);
        UpdateReadyForAugmentationStatus();
    }

    /// <summary>
    /// Replaces any earlier handler, so only the most recently picked slot receives newly added
    /// armors. Items that are not ArmorModel are ignored.
    /// </summary>
    private void InitAutoSetArmor(int slotID)
    {
        if (mOnArmorForgedAction != null)
        {
            Locator.GlobalModel.ForgeStorage.ItemAdded -= mOnArmorForgedAction;
        }

        mOnArmorForgedAction = forgeItem =>
                               {
                                   ArmorModel armor = forgeItem as ArmorModel;
                                   if(armor == null)
                                   {
                                       return;
                                   }
                                   SetArmor(slotID, armor);
                               };

        Locator.GlobalModel.ForgeStorage.ItemAdded += mOnArmorForgedAction;
    }

    private void UpdateButtonState()
    {
        // Needs more than one filled slot, for example the target plus one sacrifice.
        Disabler.SetActive(mSlot.Count(x => x.Value.IsSet()) > 1, mAugmentButton);
    }

    private void ShowPeripherialSlots(bool _show)
    {
        Disabler.SetActive(_show, mPeripherialGroup);
        UpdateButtonState();
    }

    /// <summary>
    /// Hides the level bar when no target is set. Otherwise it shows the target's experience
    /// against the XP required for its current level at its definition's rarity.
    /// </summary>
    public void UpdateReadyForAugmentationStatus()
    {
        ArmorModel armor = mSlot[0].ArmorModel;
        bool armorLevelLabelActive = armor != null;
        NGUITools.SetActive(mArmorLevelProgressBar.gameObject, armorLevelLabelActive);
        if (!armorLevelLabelActive)
        {
            return;
        }
        ArmorDefinition definition = mSlot[0].Definition;

        int level = armor.Level;
        mArmorLevelLabel.text = Locale.Get("level_label", level);

        int xp = SharedLogicQuery.Instance.Armors.CalculateRequiredXP(armor.Level, definition.Rarity);
        mArmorLevelProgressBar.SetProgress(armor.Experience, xp);
    }

    private bool IsItemInAnySlot(IStackable item)
    {
        // The fold starts at true and stays true while no filled slot's id belongs to the item.
        // Negating it gives true as soon as any filled slot's armor id is in this stack. Empty
        // slots leave the accumulator unchanged.
        return !ToolHelper.Reduce(mSlot.Values, delegate(bool acc, ArmorSlot slot) { return !slot.IsSet() ? acc : (acc && !item.ContainsId(slot.ArmorItemId)); }, true);
    }

    public int CountInstalledItemsOfDef(ObjectDefinition def)
    {
        // Sums each slot's count for the definition. The result is compared with a stack's amount
        // to see whether copies remain unplaced.
        return ToolHelper.Reduce(mSlot.Values, (int acc, ArmorSlot slot) => acc + slot.CountForItem(def), 0);
    }

    /// <summary>
    /// Filter for the armory list. For the target slot, a maxed armor is still listed but gets a
    /// disable reason. Ids already in slots are stripped from the stack first. An emptied stack is
    /// hidden; otherwise the stack is listed if it has more copies than are installed or none of
    /// its ids is in a slot. Non-stackable data is never listed.
    /// </summary>
    private bool ShouldListItemForMerge(ForgeItemData forgeItemData, bool isItemForAugument)
    {

		if(isItemForAugument && !(forgeItemData.Model as ArmorModel).CanUpgrade)
		{
			forgeItemData.DisableReason = Locale.Get(ARMOR_HAVE_MAX_LEVEL);
		}

        if (forgeItemData is IStackable)
        {
            IStackable item = forgeItemData as IStackable;
            (forgeItemData as StoreArmorData).RemoveIds(GetAllSlotIds());
            if(0 == item.Amount)
            {
                return false;
            }
            return item.Amount > CountInstalledItemsOfDef(forgeItemData.Definition) || !IsItemInAnySlot(item);
        }
        else
        {
            return false;
        }       
    }

    private IEnumerable<int> GetAllSlotIds()
    {
        // Materialized into a list so callers get a snapshot of the currently filled ids.
        return mSlot.Values.Where(x => x.IsSet()).Select(x => x.ArmorItemId).ToList();
    }

    public void OnPickArmor(int _slot)
    {
        // Does nothing when the forge helper reports the player has no forge.
        if (ForgeHelper.HelpUserHasNoForge())
        {
            return;
        }

        var window = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>(ShowMethod: ShowMethod.AddFront);
        // The method group is passed rather than its result, so installed ids are read whenever
        // the armory dialog applies this context.
        window.ItemContext.Add(objs => DialogArmoryMediatorBase.ItemContextFactory.RemoveInstalledIds(objs, GetAllSlotIds));
        window.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.ChangeButtonText);
        window.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.DisableButtons);
		window.IsProposeWearOnCraftReady = false;
        // The picker fills the clicked slot and returns true. The filter flags maxed armors only
        // when picking slot 0.
        window.InitStorage(DataCenter.ModelsPool.GetForge(), ForgeItemTypes.Armor, 0,
                           new ForgeItemPicker().StoreArmor(
                               item =>
                               {
                                   TrySetArmor(_slot, item);
                                   return true;
                               }),
                           new ForgeItemFilter().StoreArmor(item => ShouldListItemForMerge(item, _slot == 0)), true);

        // Subscribes after opening the armory, so an armor added to forge storage from there fills
        // this same slot.
        InitAutoSetArmor(_slot);

    }

    public void TrySetArmor(int _slot, StoreArmorData _item)
    {
        // A First of -1 means the stack has no usable id, so the slot is left unchanged. Otherwise
        // it keys into forge storage items.
        int first = _item.First;
        if (first == -1)
        {
            return;
        }
        
        ArmorModel armor = Locator.GlobalModel.ForgeStorage.Items[first] as ArmorModel;
        SetArmor(_slot, armor);
    }

    private void SetArmor(int _slot, ArmorModel _item)
    {
        // Changing the target toggles the sacrifice slots; a null target hides them.
        if (_slot == 0)
        {
            ShowPeripherialSlots(_item != null);
        }

        if (_item != null)
        {
            Action set = () =>
            {
                mSlot[_slot].Set(_item);
                UpdateCostLabel();
                UpdateReadyForAugmentationStatus();
                UpdateButtonState();
            };
            // Sacrifice slots go through the amulet check with the same set action passed as both
            // callbacks. The target slot is filled immediately.
            if (0 < _slot)
            {
                ForgeHelper.CheckIfHaveAmulets(DataCenter, new List<int> {_item.ItemId}, set, set);
            }
            else
            {
                set();
            }
        }
        else
        {
            // A null armor only refreshes the level display; the slot keeps its previous content.
            UpdateReadyForAugmentationStatus();
        }
    }

    /// <summary>
    /// Cost is the base cost for the target's level times the number of filled sacrifice slots. For
    /// example, a base of 100 with three sacrifices shows 300. With fewer than two filled slots the
    /// base is 0, so the label shows 0.
    /// </summary>
    private void UpdateCostLabel()
    {
        int cnt = mSlot.Count(x => x.Value.IsSet());

        if (cnt < 2)
        {
            mBaseCost = 0;
        }
        else
        {
            mBaseCost = SharedLogicQuery.Instance.Armors.CalculateAugmentBaseGameBalanceCost(mSlot[0].ArmorModel.Level);
        }

        int sub_slots = ToolHelper.Reduce(mSlot.Values, delegate(int acc, ArmorSlot slot)
                                               {
                                                   // Slot 0 and empty slots add nothing. Each filled
                                                   // sacrifice slot adds one.
                                                   int acc_per_item = acc + ((slot.Id == 0 || !slot.IsSet()) ? 0 : 1);
                                                   return acc_per_item;
                                               }, 0);

        mMoneyCostLabel.text = ToolHelper.StringifyValue(mBaseCost * sub_slots);
    }

    /// <summary>
    /// Collects the target id and the sacrifice ids, recomputes the sacrifice count, and converts
    /// the soft cost into the real-balance cost of the missing resources. It then takes one of
    /// three paths: the player cannot afford it, must pay real balance, or pays nothing extra.
    /// </summary>
    public void OnAugmentButton()
    {
        if (!mSlot[0].IsSet()) return;

        int targetId = mSlot[0].ArmorItemId;
        List<int> sacrificeIds = new List<int>();

        foreach (var kvp in mSlot)
        {
            if (kvp.Key == 0 || !kvp.Value.IsSet()) continue;

            sacrificeIds.Add(kvp.Value.ArmorItemId);
        }

        int sub_slots = ToolHelper.Reduce(mSlot.Values, delegate(int acc, ArmorSlot slot)
                                               {
                                                   int acc_per_item = acc + ((slot.Id == 0 || !slot.IsSet()) ? 0 : 1);
                                                   return acc_per_item;
                                               }, 0);

        int requiredSoft = mBaseCost * sub_slots;
        // A cost holding only the game_balance amount, so the shortfall conversion prices just
        // that currency.
        CostDefinition research_costs = new CostDefinition(null, null, null);
        research_costs.Cost["game_balance"] = requiredSoft;

        var requiredReal = SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(research_costs);


        // When the player cannot cover the shortfall, the dialog only offers the market's
        // real-currency category. No augment is requested on this path.
        if (requiredReal > Locator.Player.RealBalance)
        {          
            DialogYesNoMediator dialog =
                GuiManager.I.ShowDialog<DialogYesNoMediator>(ShowMethod: ShowMethod.AddFront);

            dialog.InitNotEnoughResource(GameCurrency.FromRealBalance(requiredReal), String.Empty);

            dialog.OnConfirm += delegate
            {
                GuiManager.I.ShowDialog<DialogMarketMediatorBase>(ShowMethod: ShowMethod.AddFront)
                .Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
            };
        }
        else if(requiredReal > 0)
        {
            // When real balance is needed but affordable, the player must accept paying it before
            // the augment request continues.
            DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(ShowMethod: ShowMethod.AddFront);
            dialog.InitYesNo
            (
                Locale.Get(LOCALE_NOT_ENOUGH_RES_TITLE),
                Locale.Get(LOCALE_AUGMENT), 
                Locale.Get(LOCALE_BUY_FOR),
                requiredReal,
                DialogYesNoMediator.CostType.RealBalance,
                null,
                false
            );

            dialog.OnConfirm += delegate
            {
                RequestAugment(targetId, sacrificeIds, requiredReal);
            };                
        }
        else
        {
            // Nothing is missing, so the request goes straight to the spare-armors confirmation.
            RequestAugment(targetId, sacrificeIds, requiredReal);
        }       
    }

    /// <summary>
    /// On first use, seeds the preference key with 1. It then shows a yes/no dialog with a
    /// don't-ask option bound to that same key, and Augment is passed as its callback.
    /// </summary>
    void RequestAugment(int targetId, List<int> sacrificeIds, int requiredReal)
    {
        if (!PlayerPrefs.HasKey("confirmation_spare_armors_for_augmentation"))
        {
            PlayerPrefs.SetInt("confirmation_spare_armors_for_augmentation", 1);
            PlayerPrefs.Save();
        }
        DialogYesNoMediator d = GuiManager.I.ShowDialog<DialogYesNoMediator>(ShowMethod: ShowMethod.AddFront);
        d.InitYesNoWithDontAsk(Locale.Get(LOCALE_SPARE_ARMOR_FOR_AUGMENTATION_TITLE), Locale.Get(LOCALE_SPARE_ARMOR_FOR_AUGMENTATION), Locale.Get("yes"), "no",
                               Locale.Instance.GetString(LOCALE_ASK_CONFIRMATION_TO_SPARE_ARMORS),
                               "confirmation_spare_armors_for_augmentation", delegate { Augment(targetId, sacrificeIds, requiredReal); });
    }

    /// <summary>
    /// First throws if the target id is no longer in forge storage. Both snapshots are taken from
    /// the same armor object, one before the command and one after, and the info dialog compares
    /// them.
    /// </summary>
    void Augment(int targetId, List<int> sacrificeIds, int requiredReal)
    {
        // Find target armor
        ArmorModel armor = DataCenter.ForgeStorage.Items.Values.OfType<ArmorModel>().First(x => x.ItemId == targetId);
        // Get snapshot for info dialog
        ArmorSnapshot oldArmorSnapshot = ArmorSnapshot.GetArmorSnapshot(armor);
        // Augment armor
        SharedLogicCommands.AugmentArmor(targetId, sacrificeIds, requiredReal != 0);
        // Get new snapshot after augmnentation
        ArmorSnapshot newArmorSnapshot = ArmorSnapshot.GetArmorSnapshot(armor);

        // Create info dialog for armor             
        GuiManager.I.ShowDialog<DialogArmorInfoMediator>(ShowMethod:ShowMethod.AddFront).Init(armor, oldArmorSnapshot, newArmorSnapshot);
        ArmorDefinition armorDef = DataCenter.Definitions.Armors.GetArmor(armor.TypeId);
        // Unlock dialogs appear only when this augment crosses PlusLevel. For example, with
        // PlusLevel 5, going from level 4 to 6 shows them, but going from 5 to 6 does not.
        if (oldArmorSnapshot.Level < armorDef.PlusLevel && armor.Level >= armorDef.PlusLevel)
        {
            // show unlock dialogs
            foreach (string id in armorDef.PlusTypeIds)
            {
                ArmorDefinition def = DataCenter.Definitions.Armors.GetArmor(id);
                GuiManager.I.ShowDialog<DialogUnlockItemMediator>(ShowMethod: ShowMethod.AddFront).Init(def);
            }
        }
        // Closes this dialog after the result dialogs have been queued in front.
        Close();
    }

    private void OnHelpClick()
    {
        DialogHelperInfoMediator d = GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this, ShowMethod: ShowMethod.AddFront);

        // The header is a locale key, while the description is passed as a fixed key string.
        d.Init("helper_dialog_smeltery_augment_description", LOCALE_HELP_HEADER);
    }

    public override ViewType ViewType
    {
        get
        {
            return ViewType.Dialog;
        }
    }

    /// <summary>
    /// Removes the forge-storage handler, guarding against a global model or storage that is
    /// already gone when the view is disposed.
    /// </summary>
    protected override void OnDispose()
    {
        if(mOnArmorForgedAction != null && Locator.GlobalModel != null && Locator.GlobalModel.ForgeStorage != null)
        {
            Locator.GlobalModel.ForgeStorage.ItemAdded -= mOnArmorForgedAction;
        }
    }
}
