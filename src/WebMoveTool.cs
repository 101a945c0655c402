/*
 * Move tool for web input. With no target, a "-1" release over a movable object selects it and
 * starts dragging; with a target, a press pauses the drag, or rotates it on "-2", and a release
 * resumes it and confirms. Cancel also notifies the Canceled subscriber.
 */
using System;
using System.Collections.Generic;
using Scripts.Common.Helpers;
using UnityEngine;

public class WebMoveTool : MoveTool
{
    public Action<WebMoveTool> Canceled;

    public WebMoveTool(IServiceContainer container, IMapObjectDragger dragger) : base(container, dragger)
    {
    }

    public override void OnClick(MouseProxyEvent evt)
    {
        if (_targetView == null)
        {
            return;
        }
        if (evt.Event != null && evt.Event.CurrentEventId == "-2")
        {
            // The selection offset depends on the view's center, so it is recalculated after
            // rotating.
            AdditionalAction(global::AdditionalAction.ROTATE);
            _dragger.UpdateSelectionOffset();
        }
        else
        {
            PauseDragTarget();
        }
    }

    public void StartDragTarget()
    {
        if (_targetView != null && _targetModel != null)
        {
            _dragger.StartDrag(_targetView, _targetModel.Definition.ObstacleType.GetValueOrDefault(), true, false);
        }
    }

    private void ResumeDragTarget()
    {
        _dragger.PauseDrag(false);
    }

    private void PauseDragTarget()
    {
        _dragger.PauseDrag(true);
    }

    public override void Cancel()
    {
        base.Cancel();
        if (Canceled != null)
        {
            Canceled(this);
        }
    }

    public override void OnRelease(MouseProxyEvent evt)
    {
        // Releases with any id other than "-1" are ignored; a release without an input event still
        // counts.
        if (evt.Event != null && evt.Event.CurrentEventId != "-1")
        {
            return;
        }
        if (_targetView == null)
        {
            if (evt.TargetView == null)
            {
                return;
            }
            MapObjectDefinition targetDefinition = evt.TargetView.Model.Definition;
            if (!IsMovable(targetDefinition))
            {
                return;
            }
            SetTarget(evt.TargetView);
            StartDragTarget();
        }
        else
        {
            ResumeDragTarget();
            // Confirm only follows a release carrying an input event.
            if (evt.Event != null)
            {
                Confirm();
            }
        }
    }
}
