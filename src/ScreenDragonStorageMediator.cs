/*
 * Screen mediator for a storage map object that holds dragons. Init binds the extract button, and
 * a click on it opens a dragon selection dialog that lists the stored dragon ids under a
 * count-versus-capacity line. Picking a dragon asks the move service to move it, then switches to
 * the place tool with that dragon as the target. Upgrades go through MarketController, and on
 * confirmation the tool target is reset and the screen closes.
 */
using System;

using UnityEngine;

using Garsatia;
using Garsatia.Gui;




[PlatformSpecificView (Garsatia.Core.Config.RunPlatform.All, typeof (ScreenDragonStorageMediator), "ScreenDragonStorage"  )]
public class ScreenDragonStorageMediator : ScreenMapObjectMediator
{
	#region  -= Properties =-

	/// <summary>
	/// Yields null when the model is of another type, because it uses an as cast.
	/// </summary>
	public StorageMapObjectModel Model { get { return mMapObjectModel as StorageMapObjectModel; } }
	public StorageDefinition Def       { get { return mMapObjectModel.Definition as StorageDefinition; } }    // define definition
	
	#endregion

	#region  -= Fields & Properties =-

	[SerializeField]
	LabeledButton mExtractButton = null;

	#endregion


	#region  -= UI Events =-

	public override void Init( IMapObjectView mapObjectView )
	{
		base.Init( mapObjectView );

		// Binds the extract button before UpdateElements refreshes the other buttons.
		InitButton( mExtractButton, "storage_button", OnExtractClick );

		UpdateElements();
    }

	public void TryUpgrade (Action<bool> resultHandler)
	{
		// Reports true to resultHandler only after OnUpgradeConfirm has reset the target and
		// closed the screen; the final callback reports false.
		MarketController.I.InitUpgrade( mMapObjectModel, () => { OnUpgradeConfirm(); resultHandler( true ); }, null, () => resultHandler( false ) );
	}
	#endregion
    
    protected override void UpdateElements()
    {
		CheckSpeedUpButton();     
		CheckUpgradeButton();  
		CheckSellButton();
		Redraw();
    }

	void OnExtractClick()
	{
		string title = Locale.Instance.GetString( "dragon_storage_name" );
		// Example: with 3 stored dragons and a capacity of 10, the localized format string
		// receives 3 and 10 as its first two arguments.
		string content = string.Format( Locale.Instance.GetString( "dragon_storage_capacity" ), 
		                               Model.DragonsId.Count, Def.DragonCapacity );

        DialogDragonSelectionMediator dialog = GuiManager.I.ShowDialog<DialogDragonSelectionMediator>(this);
        dialog.SetHelperDecription("helper_dragons_storage_description", "dragon_storage_name");
	    // This handler is removed only inside the move completion callback.
	    dialog.OnSelected += OnDragonSelect;
        dialog.Init( title, content, Model.DragonsId, false );
	}

    private void OnDragonSelect(DialogDragonSelectionMediator dialog)
    {
        DragonObjectModel selected = DataCenter.ModelsPool.GetObjectModel(dialog.SelectedItem.Id) as DragonObjectModel;

        // Only a dragon model starts a move. On completion, the handler is detached and the place
        // tool targets the dragon by its item id.
        if ( null != selected )
            Use<IMoveDragonService>().Move(selected, () =>
            {
                dialog.OnSelected -= OnDragonSelect;
                ToolManager.SwitchTool( "place" );
                ToolManager.SetTarget(selected.ItemId.ToString());
            },
            false);
    }

    protected override void OnUpgradeClick()
    {
        MarketController.I.InitUpgrade( mMapObjectModel, OnUpgradeConfirm );
    }

    void OnUpgradeConfirm()
    {
        ToolManager.ResetTarget();
        // Clears the tool target before the screen closes.
        Close();
    }
}
