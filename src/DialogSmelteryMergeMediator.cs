/*
 * Runs the smeltery dialog where the player fills two armor slots and merges them into one piece.
 * Init builds the two ArmorSlot objects, binds the buttons and resets the view. Picking a slot
 * opens the armory storage with filters that hide installed items and mismatched rarities. Each
 * slot change goes through SetArmor into UpdateReadyForMergeStatus, which refreshes the preview,
 * costs and buttons. A ForgeStorage.ItemAdded handler lets a freshly forged armor drop straight
 * into the slot being picked. It is replaced on each pick and removed again before merging and on
 * dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garsatia.Gui;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DialogSmelteryMergeMediator), "DialogSmelteryMerge")]
public class DialogSmelteryMergeMediator : ViewBase
{
    #region locales string
    /// <summary>
    /// Keys passed to Locale.Get; the buy-stone group fills the real-balance purchase confirmation,
    /// the help pair goes to DialogHelperInfoMediator.
    /// </summary>
    private string LOCALE_MERGE_DIALOG_TITLE = "smeltery_merge_dialog_title";
    private string LOCALE_MERGE_DIALOG_LABEL = "smeltery_merge_dialog_label";

    private string LOCALE_MERGE_STONE_TITLE = "merge_stone_title";
    private string LOCALE_MERGE_STONE_DESC = "merge_stone_desc";

    private string LOCALE_PICK_ARMOR = "smeltery_pick_armor";

    private string LOCALE_BUY_MERGE_STONE_TITLE = "not_enough_resources_title";
    private string LOCALE_BUY_MERGE_STONE_LABEL_1 = "confirmation_essences_1";
    private string LOCALE_BUY_MERGE_STONE_LABEL_2 = "confirmation_essences_2";
    private string LOCALE_BUY_MERGE_STONE_CONFIRMATION = "confirmation_ask_description";

    private string LOCALE_HELP_HEADER = "smeltery_merge_help_header";
    private string LOCALE_HELP_CONTENT = "helper_smeltery_merge_help_text";

    #endregion

    /// <summary>
    /// Resource id of the merge stone and the count a merge needs; UpdateReadyForMergeStatus shows
    /// them as "owned/required".
    /// </summary>
    const string MERGE_STONE = "merge_stone";
    const long MERGE_STONE_COST = 1;

    #region MonoBehavior values

    [SerializeField]
    TextureLoaderMediator mPickArmorTexture_1;
    [SerializeField]
    TextureLoaderMediator mPickArmorTexture_2;

    [SerializeField]
    UIButton mPickArmorButton_1;
    [SerializeField]
    UIButton mPickArmorButton_2;

    [SerializeField]
    UILabel mPickArmorLabel_1;
    [SerializeField]
    UILabel mPickArmorLabel_2;

    [SerializeField]
    GameObject mMoneyCostGroup;
    [SerializeField]
    GameObject mMergeCostGroup;

    [SerializeField]
    UILabel mMoneyCostLabel;
    [SerializeField]
    UILabel mMergeCostLabel;

    [SerializeField]
    UIButton mMergeResourceIconButton;

    [SerializeField]
    UIButton mDonateMergeButton;
    [SerializeField]
    UILabel mDonateMergeButtonLabel;
    [SerializeField]
    LabeledButton mMergeButton;
    [SerializeField]
    UISprite mMergeButtonSprite;

    [SerializeField]
    UIButton mCloseButton;

    [SerializeField]
    UIButton mHelpButton;

    [SerializeField]
    RarityRatingElement mRarity_1;
    [SerializeField]
    RarityRatingElement mRarity_2;

    [SerializeField]
    TextureLoaderMediator mMergedLeftPart;

    [SerializeField]
    TextureLoaderMediator mMergedRightPart;

    [SerializeField]
    UILabel mDialogTitle;

    [SerializeField]
    UILabel mDialogDescription;

    #endregion

    // Чтобы автоматически вернуться к этому диалогу при изготовлении нужного артефакта.
    Action<ForgeStorageItemModel> mOnArmorForgedAction;

    /// <summary>
    /// Null if the view passed to Init is not a SmelteryMapObjectView; only forwarded to a fresh
    /// dialog when the dialog restarts.
    /// </summary>
    SmelteryMapObjectView mView;
    /// <summary>
    /// Keyed 1 (left) and 2 (right); every slot lookup in this class indexes it with those two
    /// keys.
    /// </summary>
    Dictionary<int, ArmorSlot> mSlot;
    /// <summary>
    /// Set only while both slots are filled, from the cost table for slot 1's rarity, and cleared
    /// otherwise.
    /// </summary>
    CostDefinition MergeCost;

    /// <summary>
    /// Optional armors prefill the slots after the UI reset, so a restarted dialog opens with its
    /// armor already in place.
    /// </summary>
    public void Init(IMapObjectView _mapObjectView, ArmorModel _armorLeft = null, ArmorModel _armorRight = null)
    {
        mView = _mapObjectView as SmelteryMapObjectView;
        mSlot = new Dictionary<int, ArmorSlot>();
        mSlot.Add(1, new ArmorSlot(1, mPickArmorTexture_1, mPickArmorButton_1, mPickArmorLabel_1, mRarity_1));
        mSlot.Add(2, new ArmorSlot(2, mPickArmorTexture_2, mPickArmorButton_2, mPickArmorLabel_2, mRarity_2));


        // Both pick labels get the same prompt; their visibility alone tells the player which slot
        // to pick next.
        mPickArmorLabel_1.text = Locale.Get(LOCALE_PICK_ARMOR);
        mPickArmorLabel_2.text = Locale.Get(LOCALE_PICK_ARMOR);
        mDialogTitle.text = Locale.Get(LOCALE_MERGE_DIALOG_TITLE);
        mDialogDescription.text = Locale.Get(LOCALE_MERGE_DIALOG_LABEL);

        AddButtonAction(mPickArmorButton_1, () => OnPickArmor(1));
        AddButtonAction(mPickArmorButton_2, () => OnPickArmor(2));
        AddButtonAction(mMergeButton, OnMergeButton);
        AddButtonAction(mDonateMergeButton, OnDonateButton);
        AddButtonAction(mCloseButton, Close);
        AddButtonAction(mHelpButton, OnHelpClick);
        AddButtonAction(mMergeResourceIconButton, OnMergeResourceClick);

        // Clears any icon left from an earlier use of the view before slots are filled again.
        mPickArmorTexture_1.Unload();
        mPickArmorTexture_2.Unload();

        // Включаем только кнопки выбора, чтобы не включились Label-ы у мержащихся артефактов.
        Disabler.SetActive(true, mPickArmorLabel_1, mPickArmorLabel_2);
        // Выключаем всяческое говнище :-)
        Disabler.SetActive(false, mRarity_1, mRarity_2, mMergeButton, mDonateMergeButton, mDonateMergeButtonLabel, mMoneyCostGroup.transform, mMergeCostGroup.transform);
        // Label 2 stays hidden until slot 1 holds an armor; UpdateReadyForMergeStatus turns it
        // back on.
        Disabler.SetActive(false, mPickArmorLabel_2);

        if (_armorLeft != null)
            SetArmor(_armorLeft, 1);

        if (_armorRight != null)
            SetArmor(_armorRight, 2);
    }
    /// <summary>
    /// Unsubscribes the previous handler first, so repeated picks never stack several ItemAdded
    /// handlers. The lambda captures slotID, so a forged armor lands in the slot last picked.
    /// Non-armor items are ignored. If slot 2 is filled with a different rarity, the dialog
    /// restarts with the new armor in slot 1.
    /// </summary>
    private void InitAutoSetArmor(int slotID)
    {
        if (mOnArmorForgedAction != null)
        {
            Locator.GlobalModel.ForgeStorage.ItemAdded -= mOnArmorForgedAction;
        }

        mOnArmorForgedAction = fsim =>
        {
            var armor = fsim as ArmorModel;

            if (armor == null)
            {
                return;
            }

            if (mSlot[2].IsSet() && mSlot[2].Definition.Rarity != armor.Definition.Rarity)
            {
                Close();

                var showDialog = GuiManager.I.ShowDialog<DialogSmelteryMergeMediator>();
                showDialog.Init(mView, armor);
            }
            else
            {
                SetArmor(armor, slotID);
            }
        };

        Locator.GlobalModel.ForgeStorage.ItemAdded += mOnArmorForgedAction;
    }
    /// <summary>
    /// Always returns true; the value only serves as the picker callback's result through
    /// MergeSpecificPicker.
    /// </summary>
    public bool SetArmor(ArmorModel _armor, int _slot)
    {
        mSlot[_slot].Set(_armor);

        UpdateReadyForMergeStatus();

        return true;
    }

    /// <summary>
    /// Checks whether the stack holds the item id sitting in either filled slot.
    /// </summary>
    bool IsItemInAnySlot(IStackable item)
    {
        if (mSlot[1].IsSet() && item.ContainsId(mSlot[1].ArmorModel.ItemId)) { return true; }
        if (mSlot[2].IsSet() && item.ContainsId(mSlot[2].ArmorModel.ItemId)) { return true; }
        return false;
    }

    bool IsItemInSlot(StoreArmorData item, int slot)
    {
        if (mSlot[slot].IsSet() && item.ContainsId(mSlot[slot].ArmorModel.ItemId)) { return true; }
        return false;
    }

    bool AreBothSlotsSet()
    {
        return mSlot[1].IsSet() && mSlot[2].IsSet();
    }
    /// <summary>
    /// True when exactly one slot is filled (exclusive or).
    /// </summary>
    bool IsOnlyOneSlotSet()
    {
        return mSlot[1].IsSet() && !mSlot[2].IsSet() || !mSlot[1].IsSet() && mSlot[2].IsSet();
    }

    public int CountInstalledItemsOfDef(ObjectDefinition def)
    {
        return mSlot[1].CountForItem(def) + mSlot[2].CountForItem(def);
    }

    /// <summary>
    /// Rarity of the filled slot, or of slot 1 when both are filled. Example: slot 1 holds a
    /// rarity-2 armor and slot 2 is empty. A rarity-2 definition gives true, a rarity-3 one false.
    /// With both slots empty the result stays true.
    /// </summary>
    public bool DoRaritiesMatch(ArmorDefinition armorDef)
    {
        var rarityMatch = true;

        if (mSlot[1].IsSet() && !mSlot[2].IsSet())
        {
            rarityMatch = armorDef.Rarity == mSlot[1].Definition.Rarity;
        }
        if (mSlot[2].IsSet() && !mSlot[1].IsSet())
        {
            rarityMatch = armorDef.Rarity == mSlot[2].Definition.Rarity;
        }
        if (AreBothSlotsSet())
        {
            rarityMatch = armorDef.Rarity == mSlot[1].Definition.Rarity;
        }


        return rarityMatch;

    }

    /// <summary>
    /// Slot ids are handed to RemoveIds before Amount is read, and a stack whose Amount is then 0
    /// is hidden. A mismatched rarity is still listed for slot 1, because picking there restarts
    /// the dialog with the new rarity. For slot 2 both the rarity and the stack checks must pass.
    /// </summary>
    bool ShouldListItemForMerge(StoreArmorData sad, int _slot)
    {
        var armorDef = sad.Definition;
        var rarityMatch = DoRaritiesMatch(armorDef);

        var shouldList = false;
        sad.RemoveIds(GetAllSlotIds());
        if (sad.Amount == 0)
        {
            shouldList = false;
        }
        else
        {
            shouldList = sad.Amount > CountInstalledItemsOfDef(sad.Definition) || !IsItemInAnySlot(sad);
        }

        var isTwoSlotsEmpty = !rarityMatch && _slot == 1;

        return isTwoSlotsEmpty || rarityMatch && shouldList;
    }


    /// <summary>
    /// Empty slots unload their half of the merged preview.
    /// </summary>
    void UpdateReadyForMergeStatus()
    {
        // Set merged images
        if (mSlot[1].IsSet())
        {
            mMergedLeftPart.LoadTexture(mSlot[1].Definition.IconId, false);
        }
        else
        {
            mMergedLeftPart.Unload();
        }

        if (mSlot[2].IsSet())
        {
            mMergedRightPart.LoadTexture(mSlot[2].Definition.IconId, false);
        }
        else
        {
            mMergedRightPart.Unload();
        }

        // The second pick prompt shows only while slot 1 is filled and slot 2 is empty.
        Disabler.SetActive(mSlot[1].IsSet() && !mSlot[2].IsSet(), mPickArmorLabel_2);

        if (AreBothSlotsSet())
        {
            // The cost depends on slot 1's rarity alone; the table's first resource is shown and
            // compared as the money cost.
            MergeCost = Locator.Def.DLFArmorMergeCosts[mSlot[1].Definition.Rarity];
            var armorMergeCost = MergeCost.Cost.GetResources().First();

            var moneyCost = armorMergeCost.Value;
            mMoneyCostLabel.text = ToolHelper.StringifyValue(moneyCost);

            var canAfford = true;
            if (moneyCost > DataCenter.PlayerModel.GameBalance)
            {
                canAfford = false;
                mMoneyCostLabel.gradientBottom = mMoneyCostLabel.gradientTop = GuiColors.RED_LABEL;
            }
            else
            {
                mMoneyCostLabel.gradientBottom = mMoneyCostLabel.gradientTop = GuiColors.GREEN_LABEL;
            }

            // Example: with no stones the label reads "0/1" in red and the button sprite turns
            // blue. canAfford becomes false, so the merge button hides and the donate button shows
            // the real-balance price of what is missing.
            var mergeCost = Locator.Player.Resources.Get(MERGE_STONE);
            mMergeCostLabel.text = mergeCost + "/" + MERGE_STONE_COST;
            if (mergeCost < MERGE_STONE_COST)
            {
                canAfford = false;
                mMergeButtonSprite.spriteName = "button_blue";
                mMergeCostLabel.gradientBottom = mMergeCostLabel.gradientTop = GuiColors.RED_LABEL;
            }
            else
            {
                mMergeButtonSprite.spriteName = "button_orange";
                // The button caption is set only in this branch, so it keeps its previous text
                // while stones are short.
                mMergeButton.Label.text = Locale.Get("smeltery_merge_finish");
                mMergeCostLabel.gradientBottom = mMergeCostLabel.gradientTop = GuiColors.GREEN_LABEL;
            }

            if (!canAfford)
            {
                var armorMergeResourcesCost = Locator.Def.DLFArmorMergeCosts[mSlot[1].Definition.Rarity];
                mDonateMergeButtonLabel.text = Locale.Get("get_for_real_balance",
                                                           SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(armorMergeResourcesCost));
            }


            Disabler.SetActive(mMergeButton, canAfford);
            Disabler.SetActive(!canAfford, mDonateMergeButton, mDonateMergeButtonLabel);

            Disabler.SetActive(true, mMoneyCostGroup.transform, mMergeCostGroup.transform);
        }
        else
        {
            MergeCost = null;

            Disabler.SetActive(false, mMergeButton, mMoneyCostGroup.transform, mMergeCostGroup.transform, mDonateMergeButton, mDonateMergeButtonLabel);
        }
    }


    /// <summary>
    /// Materialised with ToList, so the result does not change when the slots change later.
    /// </summary>
    IEnumerable<int> GetAllSlotIds()
    {
        return mSlot.Values
            .Where((x) => x.IsSet())
            .Select((x) => x.ArmorItemId).ToList();
    }


    /// <summary>
    /// A slot 1 pick whose rarity differs from filled slot 2 closes this dialog. It opens a new one
    /// with only that armor in slot 1, so slot 2 is empty again.
    /// </summary>
    bool ResetWithRarityChange(ArmorModel armor)
    {
        if (mSlot[2].IsSet() && mSlot[2].Definition.Rarity != armor.Definition.Rarity)
        {
            Close();

            var showDialog = GuiManager.I.ShowDialog<DialogSmelteryMergeMediator>();
            showDialog.Init(mView, armor);

            return true;
        }

        return false;
    }
    /// <summary>
    /// Only slot 1 can restart the dialog; slot 2 candidates are already rarity-filtered in
    /// OnPickArmor.
    /// </summary>
    public bool MergeSpecificPicker(ArmorModel armor, int slot)
    {
        if (slot == 1)
        {
            if (ResetWithRarityChange(armor))
            {
                return true;
            }
        }

        return SetArmor(armor, slot);
    }

    public void OnPickArmor(int _slot)
    {
        // Slot 2 cannot be picked before slot 1, since its filters rely on slot 1's rarity.
        if (ForgeHelper.HelpUserHasNoForge()) return;

        if (_slot == 2)
        {
            if (!mSlot[1].IsSet()) return;
        }

        ForgeMapObjectModel forge = DataCenter.ModelsPool.GetForge();

        // With no armor in storage the player is offered crafting instead of the picker.
        bool HaveArmors = DataCenter.ForgeStorage.Items.Values.Any(_model => _model is ArmorModel);

        if (HaveArmors)
        {
            //Show Dialog Storage items
            var showDialog = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
            showDialog.ItemContext.Add((objs) => DialogArmoryMediatorBase.ItemContextFactory.RemoveInstalledIds(objs, GetAllSlotIds));
            showDialog.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.ChangeButtonText);
            showDialog.ItemContext.Add(DialogArmoryMediatorBase.ItemContextFactory.DisableButtons);
            showDialog.IsProposeWearOnCraftReady = false;
            showDialog.InitStorage(forge,
                                   ForgeItemTypes.Armor,
                                   picker: new ForgeItemPicker().StoreArmor(item =>
                                   {
                                       if (_slot == 1)
                                       {
                                           // Shows the second prompt before the pick is applied;
                                           // UpdateReadyForMergeStatus then settles its final
                                           // state.
                                           Disabler.SetActive(true, mPickArmorLabel_2);
                                       }

                                       return MergeSpecificPicker(item.FirstArmorModel(), _slot);
                                   }),
                                   filter: new ForgeItemFilter().StoreArmor(item => ShouldListItemForMerge(item, _slot))
                                                .CraftArmor(item =>
                                                {
                                                    // We should allow to create "Previews" for armors of different rarity on Spell1 slot.
                                                    if (_slot == 1)
                                                    {
                                                        return true;
                                                    }

                                                    return DoRaritiesMatch(item.Definition);
                                                }));
        }
        else
        {
            var showDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            showDialog.InitYesNo(Locale.Get("no_armors_to_merge_title"),
                                 Locale.Get("no_armors_to_merge_text"),
                                 "create",
                                 "close");
            showDialog.OnConfirm += (_b) =>
            {
                GuiManager.I.ShowDialog<DialogArmoryMediatorBase>()
                    .InitCraft(forge, ForgeItemTypes.Armor);
            };
        }

        // Subscribed in both branches, so armor crafted from either route is placed automatically.
        InitAutoSetArmor(_slot);
    }

    public void OnMergeButton()
    {
        if (!AreBothSlotsSet()) return;

        // Checked only after both slots are confirmed set. If either armor carries amulets, the
        // merge waits for a yes/no confirmation.
        var hasAmuletsInstalled = mSlot.Values.Select(slot => slot.ArmorModel.HasAmuletsInstalled).Aggregate(false, (acc, does) => acc || does);

        if (hasAmuletsInstalled)
        {
            var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            dialog.OnConfirm += _ => ExecuteMerge();
            dialog.InitYesNo(Locale.Get("smeltery_merge_dialog_title"), Locale.Instance.GetString("smeltery_merge_notify_amulets_will_be_lost"), "yes", "no");
        }
        else
        {
            ExecuteMerge();
        }
    }

    void ShowArmorInfo(ForgeStorageItemModel fsim)
    {
        var gameLogicArmor = fsim as ArmorModel;
        GuiManager.I.ShowDialog<DialogArmorInfoMediator>().Init(gameLogicArmor);
    }

    /// <summary>
    /// The forged-armor handler is removed first, so the merge result never lands in a slot.
    /// ShowArmorInfo is subscribed only while MergeArmors runs, so items added during that call
    /// open their info dialog. The last argument is true when any resource still has a real-balance
    /// price.
    /// </summary>
    void ExecuteMerge()
    {
        if (mOnArmorForgedAction != null)
        {
            Locator.GlobalModel.ForgeStorage.ItemAdded -= mOnArmorForgedAction;
        }

        int slot1Id = mSlot[1].ArmorItemId;
        int slot2Id = mSlot[2].ArmorItemId;

        var MergeCost = Locator.Def.DLFArmorMergeCosts[mSlot[1].Definition.Rarity];
        var canAffordResources = SharedLogicQuery.Instance.CalculateMissingResourcesRealBalanceCost(MergeCost) == 0;


        Locator.GlobalModel.ForgeStorage.ItemAdded += ShowArmorInfo;

        SharedLogicCommands.MergeArmors(slot1Id, slot2Id, !canAffordResources);

        Locator.GlobalModel.ForgeStorage.ItemAdded -= ShowArmorInfo;
        Close();
    }

    public void OnDonateButton()
    {
        if (!AreBothSlotsSet()) return;
        ShowBuyMergeStoneDialog();
    }

    /// <summary>
    /// With enough real balance, confirming the purchase runs OnMergeButton. Otherwise the
    /// not-enough dialog leads to the market's real-currency treasures.
    /// </summary>
    void ShowBuyMergeStoneDialog()
    {
        var cost = 50;
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        if (Locator.Player.RealBalance >= cost)
        {
            dialog.OnConfirm += OnMergeStoneBuyConfirm;
            dialog.InitYesNo(Locale.Get(LOCALE_BUY_MERGE_STONE_TITLE),
                 Locale.Get(LOCALE_BUY_MERGE_STONE_LABEL_1),
                 Locale.Get(LOCALE_BUY_MERGE_STONE_LABEL_2, string.Empty),
                 cost,
                 DialogYesNoMediator.CostType.RealBalance,
                 Locale.Get(LOCALE_BUY_MERGE_STONE_CONFIRMATION), true);
        }
        else
        {
            dialog.OnConfirm += (_b) =>
            {
                GuiManager.I.ShowDialog<DialogMarketMediatorBase>()
                    .Init(MarketCategories.Treasures, MarketCategoriesFilters.Reals);
            };
            dialog.InitNotEnoughResource(GameCurrency.FromRealBalance(cost));
        }
    }

    void OnMergeStoneBuyConfirm(bool answer)
    {
        OnMergeButton();
    }

    void OnHelpClick()
    {
        GuiManager.I.ShowDialog<DialogHelperInfoMediator>(this)
                  .Init(LOCALE_HELP_CONTENT, LOCALE_HELP_HEADER);
    }

    void OnMergeResourceClick()
    {
        var mergeStoneHelpDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        mergeStoneHelpDialog.InitOK(Locale.Get(LOCALE_MERGE_STONE_TITLE),
            Locale.Get(LOCALE_MERGE_STONE_DESC),
            "close");
    }

    /// <summary>
    /// Drops the forged-armor handler so a closed dialog no longer reacts to storage changes.
    /// </summary>
    protected override void OnDispose()
    {
        if (mOnArmorForgedAction != null)
        {
            Locator.GlobalModel.ForgeStorage.ItemAdded -= mOnArmorForgedAction;
        }
    }

    #region IMediator

    public override ViewType ViewType
    {
        get
        {
            return ViewType.Dialog;
        }
    }

    #endregion

}
