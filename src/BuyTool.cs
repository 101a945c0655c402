/*
 * Lets the player buy and place a map object. SetTarget builds a temporary model and view for the
 * chosen type id at a start position, adds it to the map, moves the camera there and selects it.
 * Pressing and releasing on that view drags it through the dragger. Confirm sends a "buy" action
 * when the dragger reports a valid spot, and otherwise shows a dialog and cancels. Either way the
 * temporary view is deleted and BuyForRealBalance is reset.
 */
using Scripts.Common.Helpers;
using UnityEngine;


public class BuyTool : AMapToolBase
{
    public string TargetTypeId { get; set; }

    public bool BuyForRealBalance { get; set; }

    public Vector3? DefaultMapPosition { private get; set; }

    public BuyTool(IServiceContainer container, IMapObjectDragger dragger)
        : base(container, dragger)
    {
        // Starts with no previous type; each SetTarget then records the type id it replaces.
        _dragger.PreviousMapObjectTypeId = string.Empty;
        DefaultMapPosition = null;
    }

    public override string Name
    {
        get
        {
            return "buy";
        }
    }

    public override bool CancelsWhenDisabled
    {
        get { return true; }
    }

    public override void SetTarget(object target)
    {
        // The outgoing type id is stored before it is overwritten, so the dragger holds the id
        // from the previous call.
        _dragger.PreviousMapObjectTypeId = TargetTypeId;

        TargetTypeId = target as string;
        if (TargetTypeId == null)
        {
            throw new System.Exception("_target for BuyTool only can be of string type");
        }

        _targetDefinition = _container.Use<IDataCenter>().Definitions.GetDefinition<MapObjectDefinition>(TargetTypeId);
        if (_targetDefinition == null)
        {
            throw new System.Exception("_target def in BuyTool is not MapObjectDefinition");
        }

        var pos = CalcStartPlacingPosition();
        // Obstacles start in state 0, and every other definition starts in state 2.
        int state = _targetDefinition.Filter == "obstacles" ? 0 : 2;

        // The model data is passed through the config factory as a JS value and released once
        // Create has returned.
        var objData = JsHelper.JSValueUtil(_container.Use<IConfig>().Factory)
            .ConvertToJsValue(
                new System.Collections.Generic.Dictionary<string, object>
                 {
                     {"type_id", TargetTypeId},
                     {"item_id", 0},
                     {"coords", 
                         new System.Collections.Generic.Dictionary<string, float>
                         {
                             {"x", pos.x},
                             {"y", pos.z},
                         }
                     },
                     {"state",
                         new System.Collections.Generic.Dictionary<string, int> 
                         {
                             {"state_id", state},
                         }
                     }
                 });
        var factory = _container.Use<IMapFactory>();
        _targetModel = (MapObjectModel)_container.Use<IObjectModelFactory>().Create(_targetDefinition, objData);
        _container.Use<IConfig>().Factory.ReleaseObject(objData);

        if (_targetModel == null)
        {
            throw new System.Exception("Can't create model in BuyTool");
        }

        var targetView = factory.CreateView(_targetModel) as IMapObjectView;
        _targetView = targetView;

        if (_targetView == null)
        {
            throw new System.Exception("Can't create view in BuyTool");
        }

        _container.Use<IMapView>().AddObjectView(_targetView);

        var def = _targetDefinition;
        targetView.Init(
            (v) =>
            {
                // The callback is ignored if a later SetTarget has replaced the view or the
                // definition. def captures the definition at this call so that a later one can be
                // told apart.
                if (_targetView != v || def != _targetDefinition || _dragger == null) return;
                SelectTarget();
            }
        );

        MoveCameraToObject(pos, _targetDefinition);

        // Selection also runs right away, not only from the Init callback.
        SelectTarget();
    }

    protected virtual Vector3 CalcStartPlacingPosition()
    {
        Vector3 pos;

        // DefaultMapPosition is used once and then cleared, so the next target falls back to the
        // dragger's valid position.
        if (DefaultMapPosition.HasValue)
        {
            pos = DefaultMapPosition.Value;
            DefaultMapPosition = null;
        }
        else
        {
            pos = _dragger.GetValidPosition(_targetDefinition);
        }

        return pos;
    }

    public override void ResetTarget()
    {
        TargetTypeId = null;
    }

    public override bool CapturedDrag
    {
        get { return true; }
    }

    public override void OnClick(MouseProxyEvent e)
    {
        if (e.TargetView == _targetView)
        {
            // Dragging starts only when the press lands on the temporary view.
            _dragger.StartDrag(_targetView, _targetModel.Definition.ObstacleType.GetValueOrDefault(), false, false);
        }
    }

    public override void OnRelease(MouseProxyEvent e)
    {
        if (_targetView == null) return;

        if (e.TargetView == _targetView)
        {
            _dragger.StopDrag();
        }
    }

    public override bool Confirm()
    {
        if (_dragger.IsValidPosition)
        {
            PlaceTarget();
        }
        else
        {
            // Cancel already deletes the temporary view, so the DeleteFakeObject call that follows
            // finds nothing and returns early.
            ShowCantPlaceDialog();
            Cancel();
        }
        DeleteFakeObject();

        BuyForRealBalance = false;
        // Returns true on both paths, including a failed placement.
        return true;
    }

    protected void PlaceTarget()
    {
        // validate
        if (_targetView == null || _targetView.CurrentInstance == null)
        {
            BuyForRealBalance = false;
            return;
        }

        // Stays empty when the view has no model or the definition has no map item type.
        string map_item_type = string.Empty;
        if (_targetView.Model != null && _targetView.Model.Definition.MapItemType != null)
        {
            map_item_type = _targetView.Model.Definition.MapItemType;
        }

        // hack style
        System.Collections.Generic.Dictionary<string, object> parameters = new System.Collections.Generic.Dictionary<string, object>
        {
                    { "type_id", TargetTypeId},
                    {"coords", 
                         new System.Collections.Generic.Dictionary<string, object>
                         {
                             {"x", Mathf.RoundToInt(_targetView.TargetModelPosition.x)},
                             {"y", Mathf.RoundToInt(_targetView.TargetModelPosition.z)},
                         }
                     },
                    { "rotation", _targetView.Rotation},
                    {"state",
                         new System.Collections.Generic.Dictionary<string, object>
                         {
                             {"state_id", 0},
                             {"state_expires_date", 0},
                         }
                     },
                    {"map_item_type", map_item_type},
                    {"buy_for_real_balance", BuyForRealBalance},
                };
        _dragger.DestroyHighlights();

        var shared = _container.Use<ISharedController>();
        // The action carries the rounded position and the current rotation, with state 0 and
        // expiry 0 whatever state the model started in.
        shared.OnAction(Name, parameters, false);

        // The spend is logged only for purchases not made with real balance, using the cost from
        // the ObjectDefinition with the same type id.
        if (!BuyForRealBalance)
        {
            var mapDef = _container.Use<IDataCenter>().Definitions.GetDefinition<ObjectDefinition>(TargetTypeId);
            UserEventLog.LogGameCurrencyEvent(UserEventType.buy_item, mapDef.BuyCost.Cost, new string[] { TargetTypeId });
        }
    }

    protected void ShowCantPlaceDialog()
    {
        // The definition's Name is passed as the dialog's first argument, alongside the localized
        // "cant_place_here" text.
        string soundName = _targetView.Model.Definition.Name;
        string message = Locale.Instance.GetString("cant_place_here");

        var mediator = GuiManager.I.ShowDialog<DialogYesNoMediator>();
        mediator.InitOK(soundName, message, "close", false); 
    }

    public override void Cancel()
    {
        _dragger.StopDrag();
        _dragger.DestroyHighlights();
        DeleteFakeObject();

        // Resetting here means a real-balance flag never carries over to the next purchase.
        BuyForRealBalance = false;
    }

    public override void AdditionalAction(AdditionalAction action)
    {
        base.AdditionalAction(action);

        // rotate
        if (action == global::AdditionalAction.ROTATE)
        {
            // This runs after the base rotation, so the position is checked again against the view
            // as it now stands.
            var itemId = _targetModel != null ? _targetModel.ItemId : 0;
            _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), itemId);
        }
    }
}
