/*
 * Runs selling of map objects from a click: a sellable, unblocked target gets a yes/no dialog
 * showing its sell cost, and a blocked one gets an OK dialog built from its blocked-message key.
 * The optional onComplete callback runs once on Confirm or Cancel and is then dropped. When the
 * click hits no view or a non-sellable object, no dialog opens and the callback waits for the next
 * Confirm or Cancel.
 */
using System;
using UnityEngine;


public class WebSellTool : SellTool
{
    private Action _onComplete;

    public WebSellTool(IServiceContainer container)
        : base(container)
    {
    }

    public override void OnClick(MouseProxyEvent e)
    {
        if (e.TargetView == null)
        {
            return;
        }
        IMapObjectModel model = e.TargetView.Model;

        if (model.Definition.Sellable)
        {
            bool canSell = !model.IsBlocked;

            if (canSell)
            {
                SetTarget(model);
            }

            // A blocked object is not set as the target, and the dialog explains why it cannot be
            // sold.
            ShowActionDialog(canSell, model);
        }
    }

    public void OnClick(MouseProxyEvent e, Action onComplete)
    {
        _onComplete = onComplete;
        OnClick(e);
    }

    void ShowActionDialog(bool canSell, IObjectModel model)
    {
        var title = Locale.Instance.GetString("sell_map_object_title");
        var name = model.DefinitionBase.Name;

        if (canSell)
        {
            ShowSellDialog(title, name);
        }
        else
        {
            ShowCantSellDialog(title, name, model.BlockedMessage);
        }
    }

    void ShowSellDialog(string title, string name)
    {
        // Reads the target set by SetTarget; ShowActionDialog only reaches this method when
        // canSell is true, after SetTarget has run.
        var cost = _targetModel.DefinitionBase.SellCost.Cost;
        var message = string.Format(Locale.Instance.GetString("sell_map_object_1"), name);
        var submessage = Locale.Instance.GetString("sell_map_object_2");

        DialogYesNoMediator dialog = MarketController.CreateYesNoDialog(
            () =>
            {
                Confirm();
            },
            Cancel,
            false);

        dialog.InitYesNo(title, message, submessage, cost, null, false, "yes", "no", true);
    }

    void ShowCantSellDialog(string title, string name, string blockedMesssage)
    {
        // BlockedMessage is used as a locale key whose text takes the object name as its {0}
        // argument.
        var message = string.Format(Locale.Instance.GetString(blockedMesssage), name);

        // Both dialog outcomes map to Cancel, so closing the OK dialog still runs and clears
        // onComplete.
        DialogYesNoMediator dialog = MarketController.CreateYesNoDialog(Cancel, Cancel, false);
        dialog.InitOK(title, message, "close", false);
    }


    public override bool Confirm()
    {
        base.Confirm();
        if (_onComplete != null)
        {
            _onComplete();
        }

        _onComplete = null;
        return true;
    }

    public override void Cancel()
    {
        base.Cancel();

        if (_onComplete != null)
        {
            _onComplete();
        }
        _onComplete = null;
    }

    /// <summary>
    /// Resetting goes through Cancel, so a pending onComplete callback also runs on reset.
    /// </summary>
    public override void ResetTarget()
    {
        Cancel();
    }
}
