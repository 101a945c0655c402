/*
 * Places a deferred item on the map. SetTarget builds a temporary model and view in state 2 for
 * the item's type id, at DefaultMapPosition or else the dragger's valid position, then highlights
 * it and moves the camera there. Press and release on that view drag it. When the position is
 * valid, Confirm sends "use_deferred_item" with the item id and rounded coordinates, and the
 * temporary view is deleted afterwards. Validation always passes item id 0.
 */
using Scripts.Common.Helpers;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeferredItemTool : AMapToolBase
{
    /// <summary>
    /// Set by SetTarget; Confirm reads its ItemId.
    /// </summary>
    private DeferredItem _deferredItem;
    public DeferredItemTool(IServiceContainer container, IMapObjectDragger dragger)
        : base(container, dragger)
    {
        _dragger.PreviousMapObjectTypeId = string.Empty;
        DefaultMapPosition = null;
    }

    public override string Name
    {
        get
        {
            return "deferred_item";
        }
    }

    public override bool CancelsWhenDisabled
    {
        get { return true; }
    }

    public Vector3? DefaultMapPosition { private get; set; }  

    public override void SetTarget(object target)
    {
        _deferredItem = target as DeferredItem;
        if (_deferredItem == null)
        {
            throw new System.Exception("_target for DeferredItemTool only can be of DeferredItem type");
        }

        _targetDefinition = _container.Use<IDataCenter>().Definitions.GetDefinition<MapObjectDefinition>(_deferredItem.TypeId);
        if (_targetDefinition == null)
        {
            throw new System.Exception("_target def in DeferredItemTool is not MapObjectDefinition");
        }

        // DefaultMapPosition applies to one call only and is cleared either way.
        Vector3 pos = DefaultMapPosition.HasValue ? DefaultMapPosition.Value : _dragger.GetValidPosition(_targetDefinition);
        DefaultMapPosition = null;
        // Unlike purchases, the temporary object always starts in state 2, and its data is
        // released once the model factory returns.
        var objData = JsHelper.JSValueUtil(_container.Use<IConfig>().Factory)
            .ConvertToJsValue(
                new System.Collections.Generic.Dictionary<string, object>
                 {
                     {"type_id", _deferredItem.TypeId},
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
                             {"state_id", 2},
                         }
                     }
                 });
        _targetModel = (MapObjectModel)_container.Use<IObjectModelFactory>().Create(_targetDefinition, objData);
        _container.Use<IConfig>().Factory.ReleaseObject(objData);

        if (_targetModel == null)
        {
            throw new System.Exception("Can't create model in BuyTool");
        }

        var targetView = _container.Use<IMapFactory>().CreateView(_targetModel) as IMapObjectView;
        _targetView = targetView;

        if (_targetView == null)
        {
            throw new System.Exception("Can't create view in BuyTool");
        }

        _container.Use<IMapView>().AddObjectView(_targetView);

        // The Init callback repeats the selection steps: edit shader, a fresh highlight, and
        // validation of the grid bounds.
        targetView.Init(
            (v) =>
                {
                    SetEditObjectShader();
                    RemoveHighlight();
                    CreateHighlight();
                    _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), 0);
                }
            );
        
        // The same steps also run immediately, without removing an existing highlight first.
        SetEditObjectShader();
        CreateHighlight();
        
        MoveCameraToObject(pos, _targetDefinition);
        _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), 0);
    }

    public override void ResetTarget()
    {
    }
  
    public override bool CapturedDrag
    {
        get { return true; }
    }

    public override void OnClick(MouseProxyEvent e)
    {
        // Dragging starts only when the press lands on the temporary view; the obstacle type falls
        // back to its default when the definition leaves it unset.
        if (e.TargetView == _targetView)
        {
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
        // For an invalid position nothing is sent, but the temporary view is still deleted and
        // true is returned. For a valid position with no view instance it returns false and leaves
        // the view and highlight in place.
        if (_dragger.IsValidPosition)
        {
            // validate
            if (_targetView == null || _targetView.CurrentInstance == null)
                return false;
            // hack style
            Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            {"item_id", _deferredItem.ItemId},
            {"coords", 
                 new Dictionary<string, object>
                 {
                     {"x", (int)Math.Round(_targetView.Position.x)},
                     {"y", (int)Math.Round(_targetView.Position.z)},
                 }
            },
        };
            _dragger.DestroyHighlights();

            // The coordinates come from Position through Math.Round, which rounds halves to even,
            // so x 12.5 is sent as 12 and 13.5 as 14.
            var shared = _container.Use<ISharedController>();
            shared.OnAction("use_deferred_item", parameters);
        }

        if (_targetView != null)
        {
            DeleteFakeObject();
        }
        return true;
    }

    public override void Cancel()
    {
        // Returns at once when no temporary view exists, leaving the dragger untouched.
        if (_targetView == null)
            return;
        _dragger.StopDrag();
        _dragger.DestroyHighlights();
        DeleteFakeObject();
    }

    public override void AdditionalAction(AdditionalAction action)
    {
        base.AdditionalAction(action);

        // rotate
        if (action == global::AdditionalAction.ROTATE)
        {
            // Checks the position again after the base rotation.
            _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), 0);
        }
    }
}
