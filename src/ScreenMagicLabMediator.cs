/*
 * Drives the action screen for a magic lab: state 2 offers the spray button, state 4 offers
 * collecting, and speed-up follows the model's own rule. Spraying runs as a dialog chain: a dragon
 * selection dialog, then a spray dialog for the chosen dragon, whose cancel reopens the selection.
 * Collecting opens the essences dialog describing the sprayed dragon type. Opening the screen on a
 * lab in state 4 starts collecting immediately.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[ PlatformSpecificView( RunPlatform.All, typeof( ScreenMagicLabMediator ), "ScreenMagicLab" ) ]
public class ScreenMagicLabMediator : ScreenMapObjectMediator
{
    [SerializeField] LabeledButton mSprayButton;
    [SerializeField] LabeledButton mCollectButton;


    private String SPLIT_BUTTON                 = "split_button";
    private String COLLECT_BUTTON               = "collect_button";
    private String EXCHANGE_RESULT_DESCRIPTION  = "exchange_result_description";
    private String HELPER_MAGIC_LAB_DESCRIPTION = "helper_magic_lab_description";
    private String MAGIC_LAB_SPLIT_INFO         = "magic_lab_split_info";

    /// <summary>
    /// Null when the map object is not a magic lab; Init, UpdateElements and the handlers all read
    /// the model through this property.
    /// </summary>
    private MagicLabMapObjectModel Model
    {
        get
        {
            return mMapObjectModel as MagicLabMapObjectModel;
        }
    }


    public override void Init( IMapObjectView mapObjectView )
    {
        base.Init( mapObjectView );
        InitButton( mSprayButton, SPLIT_BUTTON, OnSprayClick );
        InitButton(mCollectButton, COLLECT_BUTTON, OnCollectClick);
        UpdateElements();
        Model.OnStateIdChanged += OnStataChanged;
        ProcessingLocaleKey     = "speed_up_magic_lab";
        // In state 4 the collect dialog opens as soon as the screen does.
        if ( Model.StateId == 4 )
        {
            OnCollectClick();
        }

    }


    protected override void ReleaseOldEvents()
    {
        Model.OnStateIdChanged -= OnStataChanged;
        base.ReleaseOldEvents();
    }


    protected override void UpdateElements()
    {
        CheckSprayButton();
        CheckCollectButton();
        CheckSpeedUpButton();
        CheckSellButton();
        Redraw();
    }

    private void OnStataChanged( ObjectModelEvent _event )
    {
        UpdateElements();
    }

    private void CheckSprayButton()
    {
        NGUITools.SetActive( mSprayButton.gameObject, Model.StateId == 2 );
    }

    private void CheckCollectButton()
    {
        NGUITools.SetActive( mCollectButton.gameObject, Model.StateId == 4 );
    }

    protected override void CheckSpeedUpButton()
    {
        NGUITools.SetActive( mSpeedUpButton.gameObject, CanSpeedUp() );
    }


    private Boolean CanSpeedUp()
    {
        return Model.CanSpeedUpState();
    }



    private void OnSprayClick()
    {
        ShowDragonSelection();
    }

    private void OnDragonSelect( DialogDragonSelectionMediator _element )
    {
        var dragon = DataCenter.ModelsPool.GetObjectModel( _element.SelectedItem.Id ) as DragonObjectModel;
        // A missing or non-dragon model for the selected id raises an exception that names the id.
        if ( dragon == null ) throw new NullReferenceException( "Dragon model wasn't found id=" + _element.SelectedItem.Id + " dragon=null" );
        var dialog = GuiManager.I.ShowDialog<DialogSprayDragonMediator>( this );
        dialog.Init( dragon, Model );
        // Cancelling the spray dialog calls OnSprayClick, which reopens the selection with the
        // default element filter.
        dialog.OnCancelSpray += OnSprayClick;
    }

    private void OnCollectClick()
    {
        var definition = DataCenter.Definitions.GetDefinition<DragonDefinition>( Model.SparayTypeId );
        // The description is the localized template filled with the name of the dragon definition
        // for SparayTypeId.
        GuiManager.I.ShowDialog<DialogEssencesMediator>( this ).InitWithMagicLab( Model, String.Format( Locale.Instance.GetString( EXCHANGE_RESULT_DESCRIPTION ), definition.Name ) );
    }

    public void ShowDragonSelection(Int32 elementEssences = 0)
    {
        var definition = mMapObjectModel.Definition as MagicLabDefinition;
        var name = definition.Name;
        var dialog = GuiManager.I.ShowDialog<DialogDragonSelectionMediator>( this );
        dialog.SetHelperDecription( HELPER_MAGIC_LAB_DESCRIPTION, name );
        dialog.OnSelected += OnDragonSelect;
        // Only dragons at or above the lab's minimum level, of a single element and holding at
        // least one essence are listed; elementEssences is passed as the element filter and
        // defaults to 0.
        var filter = new DragonSelectionFilter { 
                            Level = definition.MinSparyLevel, 
                            SingleElement = true, 
                            MinEssencesCount = 1,
                            Elements = elementEssences 
        };

        dialog.Init( name, Locale.Get(MAGIC_LAB_SPLIT_INFO), filter, true, "split" , sort: DragonElementSortingHelper.MagicLabDragonSort );
        
    }
}
