/*
 * Gates forge actions behind confirmation dialogs. HelpUserHasNoForge looks for a forge model and,
 * if there is none, shows a yes/no dialog whose confirm opens the market's forge section.
 * CheckForUpgrage runs a callback at once when forge storage has room, and otherwise offers to
 * open the storage view. CheckIfHaveAmulets totals the removal cost of amulets in the given armors
 * and asks the player to pay before continuing. The help dialog is kept in a static field so its
 * two handlers can detach themselves, and it is cleared on confirm or cancel.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.CompilerServices;

public static class ForgeHelper
{
    /// <summary>
    /// Holds the help dialog between showing it and its confirm or cancel. It is shared by every
    /// caller, so a second call made while a dialog is open overwrites it.
    /// </summary>
    private static DialogYesNoMediator mHelpDialog;

    public static bool HelpUserHasNoForge()
    {
        ForgeMapObjectModel forgeModel = Locator.GlobalModel.ModelsPool.GetForge();

        // True means there is no forge: the dialog is shown and the caller should stop its own
        // action.
        bool b = forgeModel == null;
        if (b)
        {
            mHelpDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            mHelpDialog.OnConfirm += OnHelpDialogConfirm;
            mHelpDialog.OnCancel += OnHelpDialogCancel;
            mHelpDialog.InitYesNo(Locale.Instance.GetString("need_forge_title"), Locale.Instance.GetString("need_forge_desc"), "buy_button", "close");
        }

        return b;
    }

    /// <summary>
    /// When storage has room, _onEnoughSpace runs synchronously and no dialog appears. When storage
    /// is full, the callback is never invoked, even after the dialog closes.
    /// </summary>
    public static void CheckForUpgrage(ForgeMapObjectModel _model, Action _onEnoughSpace, ForgeItemPicker _picker = null, ForgeItemTypes _type = ForgeItemTypes.Armor)
    {
        if (!Locator.GlobalModel.ForgeStorage.IsFull())
        {
            if (_onEnoughSpace != null)
            {
                _onEnoughSpace();
            }

            return;
        }
        DialogYesNoMediator forgeAlert = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        forgeAlert.InitYesNo(Locale.Get("storage_is_full__popup_title"), Locale.Get("storage_is_full"), Locale.Get("go_to"), Locale.Get("close"));
        // The confirm flag is ignored. With a picker, the armory opens in storage mode filtered by
        // _type and is passed to TryUpgrade; without one, TryUpgrade gets null.
        forgeAlert.OnConfirm += delegate(bool _b)
        {
            if (_picker != null)
            {
                DialogArmoryMediatorBase mDialogArmory =
                    GuiManager.I.ShowDialog<DialogArmoryMediatorBase>().InitStorage(_model, _type, 0, _picker, null, true);
                DialogArmoryMediatorBase.TryUpgrade(mDialogArmory);
            }
            else
            {
                DialogArmoryMediatorBase.TryUpgrade(null);
            }

        };
    }

    private static void OpenMarket()
    {
        GuiManager.I.Screen.ShowMainScreen();

        // CloseOthers dismisses other open dialogs so the market sits alone over the main screen.
        DialogMarketMediatorBase dmm = GuiManager.I.ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.CloseOthers);
        dmm.Init(null, null, "forge", true);
    }

    private static void OnHelpDialogCancel()
    {
        UnsubscribeDialogEvents();
    }

    private static void OnHelpDialogConfirm(bool obj)
    {
        UnsubscribeDialogEvents();
        OpenMarket();
    }

    /// <summary>
    /// Called by both handlers so they never stay attached to a dialog. It expects mHelpDialog to
    /// be non-null.
    /// </summary>
    private static void UnsubscribeDialogEvents()
    {
        mHelpDialog.OnConfirm -= OnHelpDialogConfirm;
        mHelpDialog.OnCancel -= OnHelpDialogCancel;
        mHelpDialog = null;
    }

    public static void CheckIfHaveAmulets(IDataCenter dataCenter, List<int> armorIds, Action onContinue = null, Action onCancel = null)
    {
        // Keeps only stored armors whose ItemId is in armorIds and that have at least one filled
        // slot. Slots maps each slot key to the removal cost of the amulet in it.
        var armors =
            (from x in dataCenter.ForgeStorage.Items.Values.OfType<ArmorModel>()
             where armorIds.Contains(x.ItemId)
             where x.Slots.Any()
             select
                 new
                 {
                     ArmorId = x.ItemId,
                     Slots = x.Slots.ToDictionary(y => y.Key, y => dataCenter.Definitions.Amulets.GetAmulet(y.Value.TypeId).RemoveCost),
                     Amulets = x.Slots.Values.Select(y => y.TypeId)
                 }
                ).ToList();

        if (armors.Count > 0)
        {
            // Starts at null so the first cost is taken as is, and later costs are added with
            // GameCurrency's + operator. For example, slot costs of 10 and 5 give 15. Because each
            // kept armor has a slot, gc is non-null after the loop.
            GameCurrency gc = null;
            foreach (var item in armors.SelectMany(x => x.Slots.Values))
            {
                if (gc == null)
                {
                    gc = item.Cost;
                }
                else
                {
                    gc += item.Cost;
                }
            }

            string[] lines = new[] {
                Locale.Instance.GetString("armor_need_clean")
            };

            DialogYesNoMediator dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            dialog.InitYesNo(Locale.Instance.GetString("remove_amulet_title"), string.Join("\n\r", lines), Locale.Instance.GetString("remove_amulet_cost_text"), gc, string.Empty, false, "extract", "do_not_extract", true);
            // Affordability is checked again when the player clicks. If they can pay, every amulet
            // is removed slot by slot, then onContinue runs. If not, a not-enough dialog opens the
            // Treasures market, filtered to Gold when the cost includes game_balance and to Reals
            // otherwise.
            dialog.OnConfirm += (bool b) =>
            {
                if (Locator.Player.CanBuy(gc))
                {
                    foreach (var i in armors)
                    {
                        foreach (int si in i.Slots.Keys)
                        {
                            SharedLogicCommands.RemoveAmulet(i.ArmorId, si, true);
                        }
                    }
                    if (onContinue != null)
                        onContinue();
                }
                else
                {
                    bool isGold = gc.Get("game_balance") > 0;
                    DialogYesNoMediator notenougDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
                    notenougDialog.InitNotEnoughResource(gc);

                    notenougDialog.OnConfirm += (bool answer) =>
                    {
                        DialogMarketMediatorBase dmm = GuiManager.I.ShowDialog<DialogMarketMediatorBase>();
                        dmm.Init(MarketCategories.Treasures, isGold ? MarketCategoriesFilters.Gold : MarketCategoriesFilters.Reals);
                    };
                }
            };

            // Cancel is forwarded straight to onCancel, which may be null.
            dialog.OnCancel += onCancel;
        }
        else
        {
            // If no listed armor holds amulets, the code continues without a dialog.
            if (onContinue != null)
                onContinue();
        }

    }
}
