/*
 * Moves an existing map object, or a copy built from a bare model, and sends a "move" action when
 * it ends somewhere new. SetTarget places the view at a free or valid position, highlights it and
 * prepares the dragger. OnClick and OnRelease start and stop dragging only on that view. Confirm
 * checks the dragger's validity, and Cancel puts the view back at its model's position and
 * rotation. _targetView, _targetModel and _targetDefinition are set together through
 * SetTargetObjects before clicks, AdditionalAction or Confirm read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Common.Helpers;
using UnityEngine;

public class MoveTool : AMapToolBase
{
	public MoveTool(IServiceContainer container, IMapObjectDragger dragger)
		: base(container, dragger)
	{
		_dragger = dragger;
	}

	/// <summary>
	/// True only when the definition's Category matches no entry of IMMOVABLE_CATEGORIES and its
	/// Filter matches no entry of IMMOVABLE_FILTERS; empty lists accept everything.
	/// </summary>
	public bool IsMovable(MapObjectDefinition definition)
	{
		return Constants.IMMOVABLE_CATEGORIES.All(s => s != definition.Category) &&
			   Constants.IMMOVABLE_FILTERS.All(s => s != definition.Filter);
	}
    

	public override string Name { get { return "move"; } }

	/// <summary>
	/// Stays false unless set; when true, a successful Confirm also calls Cancel to drop the
	/// target.
	/// </summary>
	protected bool CancelAfterConfirmation { get; set; }

    public override bool CancelsWhenDisabled { get { return true; } }

    public override bool CapturedDrag { get { return true; } }

    public override void SetTarget(object target)
    {
        var viewTarget = target as IMapObjectView;
        if (viewTarget != null)
        {
            // Immovable objects are ignored entirely, including the camera move at the end.
            if (!IsMovable(viewTarget.Model.Definition))
            {
                return;
            }
            var model = viewTarget.Model;
            _dragger.PreviousMapObjectTypeId = model.TypeId;
            // A free spot found in the current archipelago wins, its X and Y becoming world x and
            // z; otherwise the dragger supplies a valid position for the definition.
            MapRect foundFreeSpace = model.GetFoundFreeSpace(_container.Use<INavigationService>().CurrentArchipelago);
            Vector3 pos = (foundFreeSpace != null)
                ? new Vector3(foundFreeSpace.X, 0, foundFreeSpace.Y)
                : _dragger.GetValidPosition(model.Definition);

            viewTarget.SetPosition(pos);
            SetTargetObjects(target);
            CreateHighlight();
            SetEditObjectShader();
            _container.Use<IMapRectDrawer>().Unbind(viewTarget);
            // Validation runs after SetTargetObjects because it reads _targetView and
            // _targetModel.
            _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), _targetModel.ItemId);
            // Cancel and Confirm unsubscribe this handler, so it only fires while the object is
            // targeted.
            viewTarget.OnSetGameView += UpdateToolSelection;
        }
        else if (target is MapObjectModel)
        {
            var model = target as MapObjectModel;
            _dragger.PreviousMapObjectTypeId = model.TypeId;
            MapRect foundFreeSpace = model.GetFoundFreeSpace(_container.Use<INavigationService>().CurrentArchipelago);
            Vector3 pos = (foundFreeSpace != null)
                ? new Vector3(foundFreeSpace.X, 0, foundFreeSpace.Y)
                : _dragger.GetValidPosition(model.Definition);


            // The copy gets the original's type, item id, state and upgrade dates, with coords at
            // the chosen position (world z stored as y); the JS value is released once the model
            // is built from it.
            AJSValue data = JsHelper.JSValueUtil(_container.Use<IConfig>().Factory).ConvertToJsValue(new Dictionary<string, object>
            {
                {"type_id", model.TypeId},
                {"item_id", model.ItemId},
                {"coords", new Dictionary<string, float>
                    {
                        {"x", pos.x},
                        {"y", pos.z}
                    }
                },
                {"state", new Dictionary<string, int>
                    {
                        {"state_id", model.StateId}
                    }
                },
                {"upgrade", new Dictionary<string, object>
                    {
                        {"upgrade_expires_date", model.UpgradeExpiresDate},
                        {"upgrade_start_date", model.UpgradeStartDate}
                    }
                }
            });

            IMapFactory factory = _container.Use<IMapFactory>();
            _targetModel = (MapObjectModel) _container.Use<IObjectModelFactory>().Create(model.Definition, data);
            _container.Use<IConfig>().Factory.ReleaseObject(data);

            DragonLocationModel originalLocation = model as DragonLocationModel;
            DragonLocationModel copiedLocation = _targetModel as DragonLocationModel;

            // When a dragon location is copied, the copy is flagged fake and given the original's
            // dragon ids.
            if (originalLocation != null && copiedLocation != null)
            {
                copiedLocation.IsFake = true;
                copiedLocation.DragonsId.AddRange(originalLocation.DragonsId);
            }
            
            IMapObjectView newView = factory.CreateView(_targetModel) as IMapObjectView;
            _targetView = newView;
            SetTargetObjects(_targetView);
            _container.Use<IMapView>().AddObjectView(_targetView);

            // Init may finish later; the callback selects the target only if the tool still holds
            // this view and definition and the dragger exists, so a stale callback cannot select a
            // newer target.
            var startDefinition = _targetDefinition;

            _targetView.Init(v =>
            {
                if (_targetView != newView || _targetDefinition != startDefinition || _dragger == null)
                {
                    return;
                }
                SelectTarget();
            });

            SelectTarget();
        }
        _targetView.MoveCamera(_container.Use<IGameCamera>());
    }

    /// <summary>
    /// Unsubscribes first because SetTarget subscribes again; Cancel restores the old position and
    /// clears _targetView, then SetTarget targets the same view afresh.
    /// </summary>
    private void UpdateToolSelection(IObjectView objView)
    {
        objView.OnSetGameView -= UpdateToolSelection;
        Cancel();
        SetTarget(objView);
    }

    /// <summary>
    /// Fills the three target fields from a view and throws if the view, its model or its
    /// definition is missing, so later code can use them without null checks.
    /// </summary>
    protected virtual void SetTargetObjects(object target)
    {
        _targetView = target as IMapObjectView;
        if (_targetView == null)
        {
            throw new Exception("_target for MoveTool must be MapObjectView");
        }
        _targetModel = _targetView.Model;
        if (_targetModel == null)
        {
            throw new Exception("_target model in MoveTool is not MapObjectModel");
        }
        _targetDefinition = _targetModel.Definition;
        if (_targetDefinition == null)
        {
            throw new Exception("_target def in MoveTool is not MapObjectDefinition");
        }
    }

    public override void ResetTarget()
    {

    }

	public override void OnClick(MouseProxyEvent e)
	{
	    // Presses on anything other than the target view are ignored.
	    if (_targetView != e.TargetView)
	    {
	        return;
	    }
		_dragger.StartDrag(_targetView, _targetModel.Definition.ObstacleType.GetValueOrDefault(), true, false);
	}

	public override void OnRelease(MouseProxyEvent e)
	{
	    // Release only stops a drag that is running.
	    if (_dragger.DraggingView != null)
	    {
	        _dragger.StopDrag();
	    }
	}

	public override bool Confirm()
	{
		// An invalid position leaves the object where it is, shows a dialog titled with the
		// definition's name, and returns false so the tool stays active.
		if (_dragger.IsValidPosition)
		{
		    if (_targetView == null)
		    {
		        return false;
		    }
            // Highlights are cleared before the game instance check, so returning false there
            // still leaves the object unhighlighted.
            _targetView.OnSetGameView -= UpdateToolSelection;
		    ClearObjectHighlights();
			GameObject targetInstance = _targetView.GameInstance;
			if (targetInstance == null)
			{
				return false;
			}
			IObjectTransferService objectTransferService = _container.Use<IObjectTransferService>();
            // An action goes out only if the target position or rotation differs from the model's,
            // or the archipelago changes; coords are rounded, e.g. 12.6 becomes 13.
            if (_targetView.Model.Position != _targetView.TargetModelPosition ||
                _targetView.Model.Rotation != _targetView.Rotation || objectTransferService.IsArchipelagoChanged)
            {
                string standardArchipelago = _container.Use<INavigationService>().CurrentArchipelago;

                // Source and target archipelago fall back to the current one when the transfer
                // service holds no id.
                var data = new Dictionary<string, object>
                {
                    {"item_id", _targetView.Model.ItemId},
                    {"coords", new Dictionary<string, object>
                        {
                            {"x", Mathf.RoundToInt(_targetView.TargetModelPosition.x)},
                            {"y", Mathf.RoundToInt(_targetView.TargetModelPosition.z)}
                        }
                    },
                    {"rotation", _targetView.Rotation},
                    {"sourceArchipelago", objectTransferService.SourceArchipelagoId ?? standardArchipelago},
                    {"targetArchipelago", objectTransferService.TargetArchipelagoId ?? standardArchipelago}
                };
                _container.Use<ISharedController>().OnAction(Name, data, false);
            }
            else
            {
                DebugLogs.D.Log("Common", "Moved to same position. No event dispatched");
            }
		    objectTransferService.ClearObject();
            UserEventLog.LogEvent(UserEventType.move_item,null,_targetView.Model.TypeId);
			if (CancelAfterConfirmation)
			{
				Cancel();
			}
			return true;
		}

	    string title = _targetView.Model.Definition.Name;
        string message = Locale.Instance.GetString("cant_place_here");

        GuiManager.I.ShowDialog<DialogYesNoMediator>()
            .InitOK(title, message, "close");
		return false;
	}

    private void ClearObjectHighlights()
    {
        RemoveHighlight();
        SetDefaultObjectShader();
    }

	/// <summary>
	/// Does nothing without a target. Otherwise restores rotation and position when the view has an
	/// instance, removes a fake copy for a transfer between archipelagos, and releases the dragger;
	/// _targetModel and _targetDefinition keep their values.
	/// </summary>
	public override void Cancel()
	{
	    if (_targetView == null)
	    {
	        return;
	    }
        _targetView.OnSetGameView -= UpdateToolSelection;
		RemoveHighlight();
        SetDefaultObjectShader();
	    var objectTransferService = _container.Use<IObjectTransferService>();
	    if (_targetView.CurrentInstance != null)
	    {
            _targetView.SetRotation(_targetView.Model.Rotation);
            _targetView.SetPosition(_targetView.Model.Position);
	    }
	    if (objectTransferService.TransferInProgress &&
	        objectTransferService.SourceArchipelagoId != objectTransferService.TargetArchipelagoId)
	    {
	        DeleteFakeObject();
	    }
	    _dragger.StopDrag();
	    _dragger.DestroyHighlights();
		_container.Use<IMapRectDrawer>().Unbind(_targetView);
		_targetView = null;
	}

    public override void AdditionalAction(AdditionalAction action)
    {
        // Ignored for immovable objects; after a rotation, placement is re-validated with the new
        // grid bounds.
        if (!IsMovable(_targetDefinition))
        {
            return;
        }
        base.AdditionalAction(action);
        if (action == global::AdditionalAction.ROTATE)
        {
            _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), _targetModel.ItemId);
        }
    }
}
