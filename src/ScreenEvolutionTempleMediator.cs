/*
 * Drives the action screen for an evolution temple map object. Its evolution button opens the
 * evolution dialog, or speeds up an upgrade that is already running, and the speed-up prompt key
 * changes with what the building is doing. Button visibility is recomputed in UpdateElements after
 * Init and after every click.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[ PlatformSpecificView( RunPlatform.All, typeof( ScreenEvolutionTempleMediator ), "ScreenEvolutionTemple" ) ]
public class ScreenEvolutionTempleMediator : ScreenMapObjectMediator
{
    [SerializeField] LabeledButton mEvolutionButton;

    private const String LK_EVOLUTION_BUTTON = "evolution_button";



    public override void Init( IMapObjectView mapObjectView )
    {
        base.Init( mapObjectView );
        // A non-zero state id selects the evolution-specific speed-up prompt instead of the
        // inherited default key.
        if ( mMapObjectModel.StateId > 0 )
        {
            ProcessingLocaleKey = "evolution_speed_up";
        }

        UpdateElements();
        RegisterTutorialObject( LK_EVOLUTION_BUTTON, mEvolutionButton.gameObject );
        InitButton( mEvolutionButton, LK_EVOLUTION_BUTTON, OnStartEvolutionClick );
    }


    private void OnStartEvolutionClick()
    {
        if ( mMapObjectModel.IsUpgrading() )
        {
            ExecuteSpeedUp( true );
        }
        else
        {
            GuiManager.I.ShowDialog<DialogEvolutionTempleMediator>().Init( mMapObjectModel as EvolutionTempleMapObjectModel );
        }
        UpdateElements();
    }


    protected override void UpdateElements()
    {
        CheckUpgradeButton();
        CheckSellButton();
        CheckSpeedUpButton();
        CheckEvolutionButton();
        Redraw();
        SetTimerVisible( true );
    }



    /// <summary>
    /// While the temple is processing, the upgrade button speeds up the current process with a
    /// forced confirmation rather than starting an upgrade.
    /// </summary>
    protected override void OnUpgradeClick()
    {
        if ( mMapObjectModel.IsProcessing() )
        {
            ProcessingLocaleKey = "evolution_speed_up_if_building_upgrading";
            ExecuteSpeedUp( true );
        }
        else
        {
            base.OnUpgradeClick();
        }
    }
    

    private void CheckEvolutionButton()
    {
        NGUITools.SetActive( mEvolutionButton.gameObject, !mMapObjectModel.IsProcessing() );
    }
}
