/*
 * Rotates objects through a press and release on the same object, without dragging. Each rotating
 * view stays in _rotatingObjects until its RotationCompleted fires, then is confirmed as a move;
 * CancelAfterConfirmation is false, so the tool stays active.
 */
using System.Collections.Generic;
using UnityEngine;

public class WebRotateTool : WebMoveTool
{
    private List<IMapObjectView> _rotatingObjects;
    private IMapObjectView _currentTarget;

    public WebRotateTool(IServiceContainer container, IMapObjectDragger dragger)
        : base(container, dragger)
    {
        CancelAfterConfirmation = false;
        _rotatingObjects = new List<IMapObjectView>();
    }

    public override string Name
    {
        get { return "move"; }
    }

    public override void OnClick(MouseProxyEvent evt)
    {
        if (evt.TargetView == null)
        {
            return;
        }
        _currentTarget = evt.TargetView;
    }

    public override void OnRelease(MouseProxyEvent evt)
    {
        if (_currentTarget == null || _currentTarget != evt.TargetView)
        {
            return;
        }
        RotateTarget(_currentTarget);
    }

    private void RotateTarget(IMapObjectView targetView)
    {
        if (_rotatingObjects.Contains(targetView))
        {
            return;
        }
        _rotatingObjects.Add(targetView);
        targetView.RotationCompleted += ConfirmRotation;
        // SetTargetObjects must come first, since AdditionalAction checks _targetDefinition.
        SetTargetObjects(targetView);
        AdditionalAction(global::AdditionalAction.ROTATE);
    }

    private void ConfirmRotation(IMapObjectView targetView)
    {
        targetView.RotationCompleted -= ConfirmRotation;
        _rotatingObjects.Remove(targetView);
        SetTargetObjects(targetView);
        Confirm();
    }

    public override void Cancel()
    {
        // Count is taken up front because each pass confirms the first entry, which removes it;
        // two pending rotations give two passes.
        int count = _rotatingObjects.Count;
        while (count-->0)
        {
            ConfirmRotation(_rotatingObjects[0]);
        }
        base.Cancel();
    }
}
