/*
 * Puts a dragon, chosen by item id, into a habitat or storage the player taps. SetTarget parses
 * the id and starts the placing helper. OnClick remembers a pressed habitat or storage view, and
 * OnRelease on that same view checks that it can take the dragon before calling Confirm. Confirm
 * hands PlaceAction and Cancel to a hatch helper; PlaceAction re-checks capacity and sends the
 * "place" action. Finishing and cancelling both go through ToolDone.
 */
using System;
using System.Collections.Generic;
using Scripts.Common.Helpers;
using UnityEngine;

public class PlaceTool : AToolBase
{
    private IMapObjectView _clickedView;

    private IMapObjectView _targetView;
    
    private int _targetId;

    private readonly DragonPlacingToolHelper _placingHelper;

    public PlaceTool(IServiceContainer container, DragonPlacingToolHelper placingHelper) : base(container)
    {
        _placingHelper = placingHelper;
    }

    public override string Name { get { return "place"; } }

    public override bool CancelsWhenDisabled { get { return true; } }

    public IMapObjectView TargetView { get { return _targetView; } }

    public override bool CapturedDrag
    {
        get { return false; }
    }

    public override void SetTarget(object target)
    {
        if (!(target is string))
        {
            throw new Exception("_target for PlaceTool only can be of string type");
        }
        // The string must hold an integer, e.g. "42" becomes item 42; Convert.ToInt32 throws on
        // anything else.
        _targetId = Convert.ToInt32(target);
        _targetView = null;
        var model = _container.Use<IDataCenter>().ModelsPool.GetObjectModel(_targetId) as DragonObjectModel;
        if (model != null)
        {
            // The helper only starts when the id resolves to a dragon model.
            _placingHelper.Start(model);
        }
    }
    public override void ResetTarget()
    {

    }

	public override void OnClick(MouseProxyEvent e)
	{
        // Presses on other views leave _clickedView unchanged.
        if (e.TargetView is HabitatMapObjectView || e.TargetView is StorageMapObjectView)
	    {
	        _clickedView = e.TargetView;
        }
	}
    public override void OnRelease(MouseProxyEvent e)
    {
        // The release must land on the view that was pressed.
        if (e.TargetView != _clickedView || _clickedView == null)
        {
            return;
        }
        _targetView = _clickedView;
        var model = _container.Use<IDataCenter>().ModelsPool.GetObjectModel(_targetId) as DragonObjectModel;
        if (model == null)
        {
            Cancel();
            return;
        }
        DragonDefinition dragonDef = _container.Use<IDataCenter>().Definitions.GetDefinition<DragonDefinition>(model.TypeId);
        DragonLocationModel location = null;
	    if (_targetView is HabitatMapObjectView)
	    {
            HabitatMapObjectModel habitatModel = (HabitatMapObjectModel)_targetView.Model;
            HabitatDefinition habitatDef = (HabitatDefinition)habitatModel.Definition;

	        // Element types are compared as bit flags: a habitat with 0b0100 accepts a dragon with
	        // 0b0110 because the AND, 0b0100, is not zero.
	        if ((habitatDef.ElementType & dragonDef.ElementTypes) != 0)
	        {
                location = habitatModel;
	        }
	    }
        else if (_targetView is StorageMapObjectView)
	    {
            StorageMapObjectModel storageModel = (StorageMapObjectModel)_targetView.Model;
            StorageDefinition storageDef = (StorageDefinition)storageModel.Definition;
            int? capacity = storageDef.DragonCapacity;

            // A storage qualifies when below capacity, e.g. 2 of 3 used, or when it can still be
            // upgraded; with no capacity set only the upgrade test applies.
            if ((capacity.HasValue && storageModel.DragonsId.Count < capacity.Value) || 
                (storageModel.Definition.Upgradable && ModelHelper.CanUpgrade(storageModel)))
	        {
                location = storageModel;
	        }
	    }
        // Unsuitable targets, locations with StateId below 2 and the dragon's current location
        // stop here without cancelling.
        if (location == null || location.StateId < 2 || model.LocationId == location.ItemId)
        {
            return;
        }
        Confirm();
    }

    public override bool Confirm()
    {
        if (_targetView == null)
        {
            Cancel();
            return false;
        }

        // storageView is null when the target is a habitat.
        StorageMapObjectView storageView = _targetView as StorageMapObjectView;
        HatchDragonHelper helper = new HatchDragonHelper(storageView);
        helper.HatchDragon(PlaceAction, Cancel);

        return true;
    }
    private void PlaceAction()
    {
        DragonLocationModel location = _targetView.Model as DragonLocationModel;
        if (location == null)
        {
            return;
        }
        DragonLocationDefinition locationDef = (DragonLocationDefinition)location.Definition;
        DragonObjectModel model = (DragonObjectModel)_container.Use<IDataCenter>().ModelsPool.GetObjectModel(_targetId);
        int? capacity = locationDef.DragonCapacity;
        // Capacity is checked again at the moment of placing; a full location shows a dialog and
        // cancels.
        if (capacity.HasValue && location.DragonsId.Count >= capacity.Value)
        {
            string title = Locale.Instance.GetString("no_place_title");
            string message = Locale.Instance.GetString("no_place");
            GuiManager.I.ShowDialog<DialogYesNoMediator>().InitOK(title, message, "close");
            Cancel();
            return;
        }
        var data = new Dictionary<string, object>
        {
            {"item_id", _targetId},
            {"state", new Dictionary<string, object>
                {
                    {"state_id", 0},
                    {"state_expires_date", 0}
                }
            },
            {"location_id", location.ItemId}
        };
        // The action is sent only when the dragon is not already in this location; the tool
        // finishes as successful either way.
        if (model.LocationId != location.ItemId)
        {
            _container.Use<ISharedController>().OnAction(Name, data, false);
        }
        ToolDone(true);
    }
	public override void Cancel()
	{
		ToolDone(false);
	}

    /// <summary>
    /// Only a successful finish clears the transfer object; the helper stops and the main screen
    /// returns in both cases.
    /// </summary>
    protected override void ToolDone(bool value)
    {
        if (value)
        {
            _container.Use<IObjectTransferService>().ClearObject();
        }
        base.ToolDone(value);
        _placingHelper.Stop();
        GuiManager.I.Screen.ShowMainScreen();
    }
}
