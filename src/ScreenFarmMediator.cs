/*
 * Drives the action screen for a farm, with plant, collect, sell and speed-up buttons whose
 * visibility depends on the farm's state and on the crop growing on it. The screen keeps
 * mProcessingModel pointed at the crop object matching the farm's CropId and subscribes to that
 * crop's state changes. Farm crop changes and crop state changes both lead to UpdateElements.
 * Update animates the speed-up button's progress while a crop grows, and ReleaseOldEvents detaches
 * both subscriptions.
 */
using System;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;


[ PlatformSpecificView( RunPlatform.All, typeof( ScreenFarmMediator ), "ScreenFarm" ) ]
public class ScreenFarmMediator : ScreenMapObjectMediator
{
    [SerializeField]                                                                    private LabeledButton mCollectButton;
    [SerializeField]                                                                    private LabeledButton mPlantButton;
    private FarmMapObjectModel _farmModel;
    /// <summary>
    /// True only when the farm names a crop and the matching crop model has been resolved.
    /// </summary>
    private Boolean CropExists { get { return ( _farmModel.CropId != 0 && mProcessingModel != null ); } }



    public override void Init( IMapObjectView mapObjectView )
    {
        base.Init( mapObjectView );

        _farmModel = mapObjectView.Model as FarmMapObjectModel;
        UpdateProcessingModel();

        InitButton( mCollectButton, "collect_button", OnCollectClick );
        InitButton( mPlantButton, "crop_button", OnPlantClick );

        UpdateElements();
        _farmModel.OnCropChanged += OnCropChanged;
        RegisterTutorialObject( "PlantButton", mPlantButton.gameObject );
        ProcessingLocaleKey = "speed_up_crop";
    }



    protected override void UpdateElements()
    {
        if (IsDisposed) return;

        UpdateProcessingModel();
        CheckSellButton();
        CheckPlantButton();
        CheckCollectButton();
        CheckUpgradeButton();
        CheckSpeedUpButton();
        Redraw();
        SetTimerVisible( true );
    }

    private void UpdateProcessingModel()
    {
        // The crop model is re-resolved when crop presence and model presence disagree, or when
        // the ids differ, e.g. CropId 5 with a model for item 3. The old handler is detached
        // first, so a replaced crop no longer refreshes this screen.
        if ( (_farmModel.CropId == 0) != (mProcessingModel == null) || 
            ( mProcessingModel != null && _farmModel.CropId != mProcessingModel.ItemId ) )
        {
			if ( mProcessingModel != null )
			{
				mProcessingModel.OnStateIdChanged -= OnCropStateChanged;
			}
            mProcessingModel = _farmModel.CropId == 0 ? null : (CropObjectModel) DataCenter.ModelsPool.GetObjectModel( _farmModel.CropId );
			if ( mProcessingModel != null )
			{
				mProcessingModel.OnStateIdChanged += OnCropStateChanged;
			}
        }
    }

    private void OnCropChanged( MapObjectModelEvent e )
    {
        UpdateElements();
    }

    private void OnCropStateChanged( ObjectModelEvent e )
    {
        UpdateElements();
    }


    protected override Boolean CanMakeAction()
    {
        return CanCollectCrop;
    }


    protected override void MakeAction()
    {
        OnCollectClick();
    }



    protected override void CheckSellButton()
    {
        // Selling and planting both need an empty plot and farm state 2.
        NGUITools.SetActive( mSellButton.gameObject, !CropExists && _farmModel.StateId == 2 && CanSell() );
    }

    private void CheckPlantButton()
    {
        NGUITools.SetActive( mPlantButton.gameObject, !CropExists && _farmModel.StateId == 2 );
    }

    private void CheckCollectButton()
    {
        NGUITools.SetActive( mCollectButton.gameObject, CanCollectCrop );
    }

    /// <summary>
    /// A crop can be collected once its model reaches state 1; state 0 is the state in which
    /// speed-up is offered.
    /// </summary>
    public Boolean CanCollectCrop
    {
        get
        {
            return CropExists && mProcessingModel.StateId == 1;
        }
    }


    protected override void CheckSpeedUpButton()
    {
        NGUITools.SetActive( mSpeedUpButton.gameObject, CanSpeedUpCrop() );
    }

    private Boolean CanSpeedUpCrop()
    {
        return CropExists && mProcessingModel.StateId == 0 && _farmModel.CanSpeedUpState();
    }



    public void OnCollectClick()
    {
        // Sends the click through the view model, then redraws at once without waiting for model
        // events.
        ViewModel.Click( _farmModel );
        UpdateElements();
    }

    private void OnPlantClick()
    {
        TutorialLogger.Instance.LogEvent( "open_crop_list" );

        Debug.Log( "Open DialogCropSelectionMediator with farm model: " + _farmModel.ItemId + " and " + _farmModel.TypeId  );
        var dialog = GuiManager.I.ShowDialog<DialogCropSelectionMediator>( this );
        dialog.Init(_farmModel);
    }

    public override void Update()
    {
        base.Update();
        // There is nothing to animate when the plot is empty or the crop is grown; a crop model
        // that is still missing is resolved through UpdateElements first.
        if ( _farmModel.CropId == 0 || _farmModel.CropIsGrown ) return;
        if ( mProcessingModel == null )
        {
            UpdateElements();
        }
        if ( !CropExists ) return;
        Double remaining = mProcessingModel.StateExpiresDate - TimeProvider.Instance.GetTime();
        if ( remaining < 0 ) remaining = 0;
        // Progress is the elapsed share of the crop's state time: started at 100, expiring at 160,
        // now 130 gives remaining 30 and progress 0.5.
        mSpeedUpButton.ProgressValue = (Single) ( 1 - ( remaining / ( mProcessingModel.StateExpiresDate - mProcessingModel.StateStartDate ) ) );
        mSpeedUpButton.ProgressText = ToolHelper.StringifyTime( remaining, ToolHelper.SHORT_TIME_SCHEMA, 2 );
    }

    protected override void ReleaseOldEvents()
    {
        if ( _farmModel != null )
        {
            _farmModel.OnCropChanged -= OnCropChanged;
        }
        if ( mProcessingModel != null )
        {
            mProcessingModel.OnStateIdChanged -= OnCropStateChanged;
        }
        base.ReleaseOldEvents();
    }
}
