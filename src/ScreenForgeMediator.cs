/*
 * Drives the action screen for a forge. The craft and storage buttons open the armory dialog, the
 * collect button claims a finished item, and speed-up either accelerates an upgrade or reopens the
 * craft-progress dialog. Forge state changes refresh the buttons: craft is offered below state 3
 * and collect at state 4. Collecting sends a click action and may arm a one-shot listener on the
 * forge storage, which opens the ready-item dialog for the armor or amulet that arrives.
 */
using System;
using System.Collections.Generic;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;
using Object = System.Object;


[ PlatformSpecificView( RunPlatform.All, typeof( ScreenForgeMediator ), "ScreenForge" ) ]
public class ScreenForgeMediator : ScreenMapObjectMediator
{
    [SerializeField] private LabeledButton mCraftButton;
    [SerializeField] private LabeledButton mStorageButton;
    [SerializeField] private LabeledButton mCollectButton;



    public override void Init( IMapObjectView mapObjectView )
    {
        Init( mapObjectView, true );
    }

    /// <summary>
    /// When _collectReadyItem is true and the forge is in state 4, the item is collected as soon as
    /// the screen opens. The same flag is captured by the collect button's callback.
    /// </summary>
    public void Init( IMapObjectView mapObjectView, Boolean _collectReadyItem )
    {
        base.Init( mapObjectView );

        InitButton( mCraftButton, "craft_button", OnCraftButtonClick );
        InitButton( mStorageButton, "storage_button", OnStorageButtonClick );
        InitButton( mCollectButton, "collect_button", () => OnCollectClick( _collectReadyItem ) );
        UpdateElements();
        mMapObjectModel.OnStateIdChanged += OnStataChanged;
        if ( _collectReadyItem && mMapObjectModel.StateId == 4 )
        {
            OnCollectClick( _collectReadyItem );
        }
    }


    /// <summary>
    /// Also removes a still-armed storage listener, so a closed screen does not open a ready-item
    /// dialog later; removing a handler that is not subscribed does nothing.
    /// </summary>
    protected override void ReleaseOldEvents()
    {
        mMapObjectModel.OnStateIdChanged -= OnStataChanged;
        DataCenter.ForgeStorage.ItemAdded -= OnCollectedForgeStorageItemAdded;
        base.ReleaseOldEvents();
    }

    private void OnStataChanged( ObjectModelEvent _event )
    {
        UpdateElements();
    }



    protected override void UpdateElements()
    {
        CheckCraftButton();
        CheckUpgradeButton();
        CheckSpeedUpButton();
        CheckCollectButton();
        Redraw();
    }

    private void CheckCraftButton()
    {
        NGUITools.SetActive( mCraftButton.gameObject, ( mMapObjectModel.StateId < 3 ) );
    }

    private void CheckCollectButton()
    {
        NGUITools.SetActive( mCollectButton.gameObject, mMapObjectModel.StateId == 4 );
    }

    public void OnCollectClick( Boolean isPerformItemAddedAction = true )
    {
        var forgeModel = mMapObjectModel as ForgeMapObjectModel;
        if ( forgeModel == null ) return;
        // The collect work is handed to WithMaybeFreeSpace together with
        // DialogArmoryMediatorBase.TryUpgrade instead of running directly here.
        forgeModel.WithMaybeFreeSpace( () =>
        {
            // The listener is armed or removed before the action is dispatched, so an item added
            // during dispatch is still seen.
            if ( isPerformItemAddedAction )
            {
                DataCenter.ForgeStorage.ItemAdded += OnCollectedForgeStorageItemAdded;
                
            }
            else
            {
                DataCenter.ForgeStorage.ItemAdded -= OnCollectedForgeStorageItemAdded;
                
            }
            DataCenter.ActionDispatcher.OnAction( "click", new Dictionary<String, Object>
            {
                { "item_id", mMapObjectModel.ItemId }
            } );
        }, DialogArmoryMediatorBase.TryUpgrade );
    }

    void OnCollectedForgeStorageItemAdded( ForgeStorageItemModel _item )
    {
        // The handler detaches itself first, so only the first item added after a collect opens a
        // dialog.
        DataCenter.ForgeStorage.ItemAdded -= OnCollectedForgeStorageItemAdded;
        var ForgeOm = ( ForgeMapObjectModel ) mMapObjectModel;
        if ( _item is ArmorModel )
        {
            GuiManager.I.ShowDialog<DialogArmorCraftProcessMediator>().InitReady( ForgeOm, _item.ItemId );
        }
        if (_item is AmuletModel)
        {
            GuiManager.I.ShowDialog<DialogAmuletCraftProcessMediator>().InitReady( ForgeOm, _item.ItemId );
        }
    }


    /// <summary>
    /// Refreshes the buttons, then does nothing unless the model allows a speed-up. Upgrades go to
    /// the speed-up flow; an active craft opens the matching progress dialog instead.
    /// </summary>
    protected override void ExecuteSpeedUp( Boolean forceConfirm = false )
    {
        UpdateElements();
        if ( !mMapObjectModel.CanSpeedUpState() ) return;
        if ( mMapObjectModel.IsUpgrading() )
        {
            StartSpeedup( mMapObjectModel, "speed_up_upgrade", forceConfirm );
        }
        else if ( HaveActiveProcess )
        {
            OpenInfoDialog();
        }
    }

    private void OpenInfoDialog()
    {
        var forgeModel = mMapObjectModel as ForgeMapObjectModel;
        // Only armor and amulet crafts have a progress dialog; any other item type opens nothing.
        switch ( forgeModel.Craft.ItemType )
        {
            case "armor":
                GuiManager.I.ShowDialog<DialogArmorCraftProcessMediator>().InitInProcess( forgeModel, true );
                break;
            case "amulet":
                GuiManager.I.ShowDialog<DialogAmuletCraftProcessMediator>().InitInProcess( forgeModel, true );
                break;
        }
    }

    void OnCraftButtonClick()
    {
        GuiManager.I.ShowDialog<DialogArmoryMediatorBase>()
            .InitCraft( (ForgeMapObjectModel)mMapObjectModel, ForgeItemTypes.Armor );
    }

    void OnStorageButtonClick()
    {

        GuiManager.I.ShowDialog<DialogArmoryMediatorBase>()
            .InitStorage( (ForgeMapObjectModel)mMapObjectModel, ForgeItemTypes.Armor );
    }

    protected override void OnUpgradeClick()
    {
        if ( mMapObjectModel.IsProcessing() )
        {
            ProcessingLocaleKey = "evolution_speed_up_if_building_upgrading";
            ExecuteSpeedUp( true );
        }
        else
        {
            MarketController.I.InitUpgrade( mMapObjectModel, OnUpgradeComplete, Locale.Instance.GetString( "upgrade_dialog_forge" ) );
        }
    }

    /// <summary>
    /// After the upgrade completes, the tool target is reset and the main screen is shown.
    /// </summary>
    private void OnUpgradeComplete()
    {
        ToolManager.ResetTarget();
        GuiManager.I.Screen.ShowMainScreen();
    }
}
