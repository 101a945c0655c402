/*
 * Tool that puts a chosen dragon into a habitat or storage picked on the map. SetTarget records
 * the dragon and starts the shared placing helper, which highlights the candidates; a click and
 * release on the same habitat or storage checks it and calls Confirm. Confirm hands HatchAction
 * and Cancel to HatchDragonHelper as callbacks, and HatchAction sends a "hatch" action through the
 * shared controller. Every exit through ToolDone stops the placing helper and returns to the main
 * screen.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Инструмент для подселения дракона в существующий хабитат\хранилище. Его же используем для пикала яиц.
/// </summary>
public class HatchTool : AToolBase
{
    /// <summary>
    /// Набор вспомогаловок для установки, перемещения объектов по карте
    /// </summary>
    private readonly DragonPlacingToolHelper _placingHelper;

    /// <summary>
    /// Объект, на который нажали первый раз
    /// </summary>
    private IMapObjectView _clickedView;

    /// <summary>
    /// Объект, в который хотим положить дракона
    /// </summary>
    private IMapObjectView _targetView;

    /// <summary>
    /// Модель дракона, которго хотим положить в хабитат\хранилище
    /// </summary>
    private DragonObjectModel _dragon;

    public HatchTool(IServiceContainer container, DragonPlacingToolHelper placingHelper) : base(container)
    {
        _placingHelper = placingHelper;
    }

    public override string Name
    {
        get
        {
            return "hatch";
        }
    }

    /// <summary>
    /// Returning true makes ToolManager cancel this tool when another one is switched in, which
    /// also removes the placement highlights.
    /// </summary>
    public override bool CancelsWhenDisabled
    {
        get
        {
            return true;
        }
    }

    public override bool CapturedDrag
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Only a DragonObjectModel is accepted; any other target throws before any state changes.
    /// </summary>
    public override void SetTarget(object target)
    {
        if (!(target is DragonObjectModel))
        {
            throw new Exception("_target for HatchTool only can be DragonObjectModel");
        }

        _dragon = (DragonObjectModel)target;
        _targetView = null;
        // Starting the helper here means a second SetTarget without an intervening Cancel or
        // ToolDone makes the helper throw.
        _placingHelper.Start(_dragon);
    }

    /// <summary>
    /// Intentionally empty: the dragon and highlights stay until Cancel or ToolDone.
    /// </summary>
    public override void ResetTarget()
    {
    }

    public override void OnClick(MouseProxyEvent e)
    {
        // Presses on anything but a habitat or storage view leave the previously pressed view in
        // place.
        if (e.TargetView is HabitatMapObjectView || e.TargetView is StorageMapObjectView)
        {
            _clickedView = e.TargetView;
        }
    }

    public override void OnRelease(MouseProxyEvent e)
    {
        // A release counts only when it lands on the same view that was pressed and that view is
        // not null.
        if (e.TargetView != _clickedView || _clickedView == null)
        {
            return;
        }

        _targetView = _clickedView;

        DragonLocationModel model = null;

        // The camera is centred on the released object even when the checks below reject it.
        _placingHelper.MoveCameraTo(_targetView);

        if (_targetView is HabitatMapObjectView)
        {
            var targetModel = (HabitatMapObjectModel)_targetView.Model;
            HabitatDefinition habitatdef = (HabitatDefinition)targetModel.Definition;

            // As in the helper, a RandomDragonTypeId takes precedence over TypeId for the element
            // check.
            DragonDefinition dragondef = (_dragon.RandomDragonTypeId == null)
                                            ? _container.Use<IDataCenter>()
                                                        .Definitions.GetDefinition<DragonDefinition>(_dragon.TypeId)
                                            : _container.Use<IDataCenter>()
                                                        .Definitions.GetDefinition<DragonDefinition>(
                                                            _dragon.RandomDragonTypeId);

            if ((habitatdef.ElementType & dragondef.ElementTypes) != 0)
            {
                model = targetModel;
            }
        }
        else if (_targetView is StorageMapObjectView)
        {
            var model1 = (StorageMapObjectModel)_targetView.Model;
            StorageDefinition def = (StorageDefinition) model1.Definition;
            // A storage is accepted when it has a capacity with room left, or when its definition
            // is upgradable and ModelHelper.CanUpgrade allows it.
            if (def.DragonCapacity != null && model1.DragonsId.Count < def.DragonCapacity.Value ||
                (model1.Definition.Upgradable && ModelHelper.CanUpgrade(model1)))
            {
                model = model1;
            }
        }

        // Rejected targets, including any with StateId below 2, leave the tool active so the
        // player can pick another object.
        if (model == null || model.StateId < 2)
        {
            return;
        }

        Confirm();
    }

    public override bool Confirm()
    {
        // Confirm without a chosen target cancels the whole tool rather than just failing.
        if (_targetView == null)
        {
            Cancel();
            return false;
        }

        // For a habitat target the cast yields null, so HatchDragonHelper receives null instead of
        // a view.
        StorageMapObjectView targetView = _targetView as StorageMapObjectView;

        var helper = new HatchDragonHelper(targetView);

        helper.HatchDragon(HatchAction, Cancel);
        return true;
    }

    private void HatchAction()
    {
        DragonLocationModel targetModel = _targetView.Model as DragonLocationModel;
        if (targetModel == null)
        {
            return;
        }

		DragonLocationDefinition model = (DragonLocationDefinition) targetModel.Definition;
        DragonDefinition def = _container.Use<IDataCenter>().Definitions.GetDefinition<DragonDefinition>(_dragon.TypeId);
            
        // The generated name is based on the random type id when present, while the payload's
        // dragon_type below comes from TypeId.
        string id = _dragon.RandomDragonTypeId != null ? _dragon.RandomDragonTypeId : _dragon.TypeId;

        // A full target shows an informational dialog and returns without ToolDone, so the tool
        // stays active; the storage type "dragon_storage_3" gets its own message key.
        if (model.DragonCapacity != null && targetModel.DragonsId.Count >= model.DragonCapacity.Value)
        {
            string title = Locale.Instance.GetString("no_place_title");
            string type = "no_place_here";
			if (model is StorageDefinition)
            {
                type = model.TypeId.Equals("dragon_storage_3") ? "no_place_storage_habitat" : "no_place_storage";
            }

            string text = Locale.Instance.GetString(type);

            DialogYesNoMediator dialogYesNo = GuiManager.I.ShowDialog<DialogYesNoMediator>();
            dialogYesNo.InitOK(title, text, "close", false);
            return;
        }

        // The generated name is Base64-encoded before it is put into the payload.
        string name = ToolHelper.Base64Encode(_container.Use<INameGenerator>().GenerateName(id));

		// The payload moves the dragon into the target by location_id, with state_id and
		// state_expires_date both set to 0.
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{ "item_id", _dragon.ItemId },
			{ "state", new Dictionary<string, object>
						{
							{ "state_id", 0 },
							{ "state_expires_date", 0 }
						}
			},
			{ "name", name },
			{ "location_id", targetModel.ItemId },
			{ "dragon_type", def.TypeId }
		};

        // The action is sent and the tool finished only when the target view is initialized;
        // otherwise a user event is logged and the tool stays open.
        if (_targetView.Initialized)
        {
            _container.Use<ISharedController>().OnAction(Name, data, false);
            ToolDone(true);
        }
        else
        {
            UserEventLog.LogEvent(UserEventType.uninited_item_action, null, "hatch");
        }
    }

    public override void Cancel()
    {
        ToolDone(false);
    }

    protected override void ToolDone(bool value)
    {
        if (value)
        {
            // Only a successful finish clears the object held by the transfer service.
            _container.Use<IObjectTransferService>().ClearObject();
        }
        
        // Stopping the helper first removes the arrows before the base class handles completion.
        _placingHelper.Stop();

        base.ToolDone(value);

        GuiManager.I.Screen.ShowMainScreen();
    }
}
