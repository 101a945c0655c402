/*
 * Lets the player put armor on a dragon when a forge exists, or else asks whether to go get one.
 * TryWearDragon passes the forge lookup and two callbacks to ToolHelper.WithMaybe: the first opens
 * the armory with the forge, the second opens a yes/no prompt. The prompt is kept in a field so
 * that both answer handlers can unsubscribe from it.
 */
using Garsatia.Gui;
using Scripts.Gui.Dialog;
using UnityEngine;
using Garsatia.Core;
using Scripts.Common.Helpers;

public class WearDragonInspector 
{
    private readonly IDataCenter _dataCenter;
    private DialogArmoryMediatorBase _dialogArmory;
    private DialogYesNoMediator _yesNoDialog;

    public WearDragonInspector(IDataCenter dataCenter)
    {
        _dataCenter = dataCenter;
    }

    public void TryWearDragon(DragonObjectModel mDragon)
    {
        ToolHelper.WithMaybe<ForgeMapObjectModel>(_dataCenter.ModelsPool.GetForge(), forge =>
            {
                _dialogArmory = GuiManager.I.ShowDialog<DialogArmoryMediatorBase>();
                _dialogArmory.InitStorageToPickArmor(mDragon, forge);
            },
            () =>
            {
                _yesNoDialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
                _yesNoDialog.InitYesNo(Locale.Get("need_forge_title"), Locale.Get("need_forge_desc"), "go_to", "cancel_button");
                _yesNoDialog.OnConfirm += YesNoAccepted;
                _yesNoDialog.OnCancel += YesNoDeclined;
            });
    }

    /// <summary>
    /// Both handlers are removed so the dialog cannot call back again; the bool result is ignored.
    /// </summary>
    private void YesNoAccepted(bool result)
    {
        if (_yesNoDialog != null)
        {
            _yesNoDialog.OnConfirm -= YesNoAccepted;
            _yesNoDialog.OnCancel -= YesNoDeclined;
        }

        GuiManager.I.Screen.ShowMainScreen();
        // Returns to the main screen first, then opens the building market at the "forge" entry
        // with ShowMethod.CloseOthers.
        GuiManager.I.ShowDialog<DialogMarketMediatorBase>(null, null, ShowMethod.CloseOthers).Init(MarketCategories.Buildings,
            MarketCategoriesFilters.Other, "forge", true, true);
    }

    private void YesNoDeclined()
    {
        if (_yesNoDialog != null)
        {
            _yesNoDialog.OnConfirm -= YesNoAccepted;
            _yesNoDialog.OnCancel -= YesNoDeclined;
        }
    }
}
