/*
 * Drives the action screen for a dragon habitat on top of ScreenHabitatViewModel, which answers
 * every state question and carries out the collect and navigation actions. Init builds one
 * DragonButtonMediator per housed dragon inside the button layout and registers each for the
 * tutorial. A dragon click is routed to camera navigation, a go-to prompt, a hurricane notice or
 * the dragon screen. Update keeps the collect button showing the accumulated money against the
 * maximum, and ReleaseOldEvents destroys the dragon buttons.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Assets.Scripts.GameData.ViewModels;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[ PlatformSpecificView( RunPlatform.All, typeof( ScreenHabitatMediator ), "ScreenHabitat" ) ]
public class ScreenHabitatMediator : ScreenMapObjectMediatorViewModel<ScreenHabitatViewModel>
{
    [SerializeField] ProgressButton mCollectButton;
    [SerializeField] LabeledButton mBuyEggButton;

    private const String COLLECT_BUTTON_ID 	            = "CollectButton";
    private const String BUY_DRAGON_BUTTON_ID 	        = "BuyEggButton";
    private const String DRAGON_BUTTON_ID_TEMPLATE 	    = "DragonButton_{0}";

    private List<DragonButtonMediator> _dragonElements;



    public override void Init( IMapObjectView mapObjectView )
    {
        base.Init( mapObjectView );
        // The view model is initialised from the same map view after the base mediator, and before
        // any button check reads it.
        ViewModel.Init( mapObjectView );
        InitButton( mBuyEggButton, "buy_button", OnBuyEggButtonClick );
        InitButton( mCollectButton, "collect_button", OnCollectClick );

        RegisterTutorialObject( COLLECT_BUTTON_ID, mCollectButton.gameObject );
        RegisterTutorialObject( BUY_DRAGON_BUTTON_ID, mBuyEggButton.gameObject );

        InitDragonElements();
    }


    private void InitDragonElements()
    {
        // Existing dragon buttons are removed first, so a repeated call does not duplicate them.
        ClearDragonButtons();
        _dragonElements = new List<DragonButtonMediator>();
        var dragons     = ViewModel.GetDragons();
        int dragonCount = dragons.Length;
        // Dragon buttons are inserted starting at the info button's current index; with the info
        // button at 3 and two dragons, they are inserted at 3 and 4.
        int index       = mLayout.IndexOf( mInfoButton.transform );
        for( int i = 0; i < dragonCount; i++ )
        {
            CreateDragonElement( dragons[ i ], i + index );
        }
        UpdateElements();
    }

    private void CreateDragonElement( DragonObjectModel dragon, int index )
    {
        var element = Use<IGuiManager>().CreateView<DragonButtonMediator>( mLayout.gameObject );

        element.Init( dragon );
        element.ListenButtonClick( Events, OnDragonClick );

        _dragonElements.Add( element );
        mLayout.Insert( index, element.transform );
        // The tutorial id fills DRAGON_BUTTON_ID_TEMPLATE with the type id, so dragon type X
        // registers as DragonButton_X; two dragons of the same type share an id.
        RegisterTutorialObject( GenerateId( dragon.Definition.TypeId ), element.gameObject );
    }

    private void OnDragonClick( DragonButtonMediator dragonButton )
    {
        var dragon        = dragonButton.Dragon;
        // The view model processes the click first. The branches below are then tried in order,
        // and only the first that applies runs.
        ViewModel.DragonClickProcess( dragon );
        
        if ( ViewModel.CanMoveCameraToDragon( dragon ) )
        {
            Close();
            ViewModel.GotoDragon(dragon );
        }
        else if ( ViewModel.ShouldShowNotificationDialog( dragon ) )
        {
            ShowNotificationDialog( dragon );
        }
        else if ( ViewModel.ShouldShowDialogAboutHurricane( dragon ) )
        {
            ShowDialogAboutHurricane();
        }
        else
        {
            ShowScreenDragon( dragon );
        }
    }


    private String GenerateId( String typeId )
    {
        String id = String.Format( DRAGON_BUTTON_ID_TEMPLATE, typeId );
        return id;
    }




    protected override void UpdateElements()
    {
        CheckBuyDragonButton();
        CheckCollectButton();
        CheckSellButton();
        CheckUpgradeButton();
        CheckSpeedUpButton();
        // Away from home, the upgrade, speed-up and move buttons are hidden after the inherited
        // checks have run, so these lines override whatever those checks set.
        if ( !ViewModel.IsAtHome() )
        {
            if ( mUpgradeButton != null )
            {
                NGUITools.SetActive( mUpgradeButton.gameObject, false );
            }

            if ( mSpeedUpButton != null )
            {
                NGUITools.SetActive( mSpeedUpButton.gameObject, false );
            }

            if ( mMoveButton != null )
            {
                NGUITools.SetActive( mMoveButton.gameObject, false );
            }
        }
        Redraw();
    }


    protected override Boolean CanMakeAction()
    {
        return ViewModel.CanCollectReward();
    }


    protected override void MakeAction()
    {
        ViewModel.CollectMoney();
    }


    protected override void CheckSellButton()
    {
        // The habitat can be sold only at home, when no dragons live in it, and when the base
        // rules allow selling.
        NGUITools.SetActive( mSellButton.gameObject, ViewModel.IsAtHome() && ViewModel.CountDragons() == 0 && CanSell() );
    }

    private void CheckBuyDragonButton()
    {
        NGUITools.SetActive( mBuyEggButton.gameObject, ViewModel.ShouldShowBuyEggButton() );
    }

    private void CheckCollectButton()
    {
        NGUITools.SetActive( mCollectButton.gameObject, ViewModel.CanCollectReward() );
        UpdateCollectButon();
    }

    private void OnBuyEggButtonClick()
    {
        GuiManager.I.ShowDialog<DialogMarketMediatorBase>().Init( MarketCategories.Dragons, ViewModel.GetBuyFilter(), null, true );
    }

    private void OnCollectClick()
    {
        ViewModel.CollectMoney();
    }

    private void ShowDialogAboutHurricane()
    {
        GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK( Locale.Instance.GetString( "loading_0" ), Locale.Instance.GetString( "loading_in_progress" ), "close" );
    }

    private void ShowScreenDragon( DragonObjectModel dragonOm )
    {
        GuiManager.I.ShowScreen<ScreenDragonMediator>( false ).Init( dragonOm );
    }

    private void ShowNotificationDialog( DragonObjectModel dragon )
    {
        var dialog = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        // The confirm handler is attached before InitYesNo. Confirming closes this screen unless
        // it is already disposed, closes every dialog, then moves to the dragon.
        dialog.OnConfirm += (ask) =>
        {
            if ( !IsDisposed )
                Close();
            GuiManager.I.Dialog.CloseAll(true);
            ViewModel.GotoDragon( dragon );
        };
        dialog.InitYesNo( Locale.Instance.GetString( "go_to" ), Locale.Instance.GetString( "goto_dragon_somewhere" ), "yes", "no" );
    }


    private void ClearDragonButtons()
    {
        if ( _dragonElements == null )
        {
            return;
        }
        foreach ( var element in _dragonElements )
        {
            if( element == null ) return;

            mLayout.Remove(element.transform);
            Destroy(element.gameObject);
        }
        _dragonElements.Clear();
    }

    protected override void ReleaseOldEvents()
    {
        ClearDragonButtons();
        base.ReleaseOldEvents();
    }


    public override void Update()
    {
        base.Update();
        if ( mMapObjectModel == null ) return;
        UpdateCollectButon();
    }

    private void UpdateCollectButon()
    {
        // Runs every frame but only touches the button while it is active; e.g. current 50 and max
        // 200 show +50 and a 0.25 fill.
        if ( mCollectButton.gameObject.activeSelf )
        {
            Single current = ViewModel.CurrentMoney;
            mCollectButton.ProgressText = String.Format( "+{0}", current );
            Single max     = ViewModel.MaxMoney;
            mCollectButton.ProgressValue = current / max;
        }
    }
}
