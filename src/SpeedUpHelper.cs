/*
 * Runs the flow for paying real balance to finish a timed action early. Start checks the remaining
 * time and the player's balance. It then completes at once, shows a not-enough-currency dialog, or
 * opens a confirmation dialog whose text follows the remaining time. It returns the dialog only in
 * that last case. The locale key constants name the messages callers pass as localeKey.
 */
using Assets.Scripts.GameData.Definitions;
using System;
using System.Collections.Generic;

public class SpeedUpHelper
{
    public static DialogYesNoMediator Start(string localeKey, ISpeedUpCompatible model, IPlayerModel player,
                                            Action<ISpeedUpCompatible> complete, ViewBase owner = null, bool forceConfirm = false, bool showEvenWithNoMoney = false, Action onShowMarket = null)
    {
        var time = model.WaitTime;
        // A negative wait completes the action with no charge; zero still goes on to the cost
        // checks.
        if (time.TotalSeconds < 0)
        {
            complete(model);
            return null;
        }
        var cost = model.Cost;

        var currency = new GameCurrency(new Dictionary<string, long> { { "real_balance", cost } });
        // showEvenWithNoMoney lets the confirmation open despite a low balance; the check on
        // confirm still blocks the purchase.
        if (player.RealBalance < cost && !showEvenWithNoMoney)
        {
            MarketController.I.ShowNotEnoughCurrencyDialog(currency, onShowMarket);
            return null;
        }

        // The dialog shows when the stored preference asks for confirmation or the caller forces
        // it; otherwise the action completes with no prompt and null is returned.
        if (PlayerPreferences.BuyConfirmation || forceConfirm)
        {
            string addTextSkinShader = string.Empty;

            var title = Locale.Instance.GetString(LK_SPEED_UP_TITLE);
            var caption = addTextSkinShader + Locale.Instance.GetString(localeKey, ToolHelper.StringifyTime(time.TotalMilliseconds,ToolHelper.DIALOG_TIME_SCHEMA,2));
            var textCost = Locale.Instance.GetString(LK_SPEED_UP_COST);
            var confirmationText = Locale.Instance.GetString(LK_CONFIRMATION_ASK_DESCRIPTION);

            var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>(owner);
            dialog.OnConfirm += (_mDontAskToggle) =>
            {
                // The checkbox value is stored into BuyConfirmation, which decides whether later
                // speed-ups ask first.
                PlayerPreferences.BuyConfirmation = _mDontAskToggle;
                // Balance is checked again because it may have changed while the dialog was open.
                if (player.RealBalance < cost)
                {
                    MarketController.I.ShowNotEnoughCurrencyDialog(currency, onShowMarket);
                    return;
                }
                complete(model);
            };
            dialog.InitYesNo(title, caption, textCost, currency, confirmationText, PlayerPreferences.BuyConfirmation || forceConfirm);

            // Reads model.WaitTime on each call instead of the captured time, so the message
            // counts down while the dialog updates.
            Func<string> updateHandler = () =>
                                   addTextSkinShader +
                                   Locale.Instance.GetString(localeKey, ToolHelper.StringifyTime(model.WaitTime.TotalMilliseconds, ToolHelper.DIALOG_TIME_SCHEMA, 2));

            dialog.InitDynamicMessage(title, caption, new DialogYesNoMediator.TextUpdateHandler(updateHandler));
            dialog.UpdateComplexLabel();
            SpeedUpWatcher.Create(time, dialog);
            return dialog;
        }
        else
        {
            complete(model);
        }
        return null;
    }

    #region Locale keys

    /// <summary>
    /// Public keys are for callers to pass as localeKey; the formatted remaining time fills the
    /// key's placeholder.
    /// </summary>
    public const string LK_SPEEDUP_BUILDING = "speed_up_building";
    public const string LK_SPEED_UP_DRAGON_QUEST = "speed_up_dragon_quest";
    public const string LK_SPEEDUP_UPGRADE = "speed_up_upgrade";
    public const string LK_SPEEDUP_HATCH = "speed_up_hatch";
    public const string LK_SPEEDUP_CROP = "speed_up_crop";
    public const string LK_SPEED_UP_BREEDING = "speed_up_breeding";
    public const string LK_SPEED_UP_CLEANING = "speed_up_cleaning";
    public const string LK_SPEED_UP_EVOLUTION = "evolution_speed_up";
    public const string EVOLUTION_SPEED_UP_IF_BUILDING_UPGRADING = "evolution_speed_up_if_building_upgrading";
    public const string LK_SPEED_UP_MAGIC_LAB_EXCHANGE = "speed_up_magic_lab";
    public const string LK_CRAFT_ARMOR = "speedup_armor_craft";
    public const string LK_CRAFT_AMULET = "speedup_armor_amulet";
    /// <summary>
    /// Used only inside Start, for the dialog's title, cost label and checkbox text.
    /// </summary>
    private const string LK_SPEED_UP_COST = "speed_up_cost";
    private const string LK_CONFIRMATION_ASK_DESCRIPTION = "confirmation_ask_description";
    private const string LK_SPEED_UP_TITLE = "speed_up_title";

    #endregion
}
