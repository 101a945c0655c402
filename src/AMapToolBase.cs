/*
 * Shared base for tools that work on one map object view. It keeps the target view, model and
 * definition, and manages a drag highlight and edit shaders around them. Creating a highlight
 * unbinds the view from the IMapRectDrawer and hands the highlight to the dragger; removing it
 * binds the view again. Subclasses fill the target fields, call SelectTarget to restyle and
 * validate, and call DeleteFakeObject to tear everything down.
 */
using UnityEngine;

using System;



public abstract class AMapToolBase : AToolBase
{
    protected IMapObjectView _targetView;
    protected IMapObjectModel _targetModel;
    protected MapObjectDefinition _targetDefinition;
    protected GameObject _highlightObject;
    protected IMapObjectDragger _dragger;
    
    public AMapToolBase(IServiceContainer container, IMapObjectDragger dragger)
        : base(container)
    {
        _dragger = dragger;
    }

    public IMapObjectView TargetView { get { return _targetView; } }

    public override void AdditionalAction(AdditionalAction action)
    {
        // rotate
        if (action == global::AdditionalAction.ROTATE)
        {
            // Rotation cycles through 0 to 3: from 3 the increment gives 4, which wraps back to 0.
            int rotVal = _targetView.Rotation;
            if (++rotVal > 3) rotVal = 0;
            _targetView.RotateTo(rotVal);
        }
    }

    protected void CreateHighlight()
    {
        // At most one highlight exists at a time, so a second call does nothing until
        // RemoveHighlight clears the field.
        if (_highlightObject != null) return;
        if (_targetView == null) return;

        var storage = _container.Use<IResourceStorage>();

        var dragHighlight = storage.Get<UnityEngine.Object>("DragHighlight") as GameObject;
        var position = _targetView.TargetModelPosition;
        
        _highlightObject = GameObject.Instantiate(dragHighlight, position, Quaternion.identity) as GameObject;
        
        if (_highlightObject == null)
        {
            throw new Exception("No DragHighlight in storage");
        }

        // The highlight is stretched to the grid footprint, so bounds of 2 by 3 give a scale of
        // (2, 1, 3). It is parented to the view's current instance so it follows the object.
        var gridBounds = _targetView.GetGridBounds();
        var scale = new Vector3(gridBounds.Width, 1, gridBounds.Height);

        _highlightObject.transform.localScale = scale;
        _highlightObject.transform.parent = _targetView.CurrentInstance.transform;

        _container.Use<IMapRectDrawer>().Unbind(_targetView);
        
        _dragger.Highlight = _highlightObject;
    }

    public void MoveCameraToObject(Vector3 targetPosition, MapObjectDefinition targetDefinition)
    {
        // The camera aims at the object's centre, not its origin. A position of (10, 0, 20) with a
        // centre offset of (1.5, 2.5) gives (11.5, 0, 22.5). Nothing moves when the scene has no
        // CameraPlaneMover.
        Vector2 centerPoint = _dragger.GetMapObjectCenter(targetDefinition);
        Vector3 realPosition = targetPosition + new Vector3(centerPoint.x, 0, centerPoint.y);

        CameraPlaneMover cameraMover = UnityEngine.Object.FindObjectOfType(typeof(CameraPlaneMover)) as CameraPlaneMover;
        if (cameraMover != null)
        {
            cameraMover.MoveTo(realPosition);
        }
    }

    protected void RemoveHighlight()
    {
        if (_highlightObject == null) return;

        _highlightObject.transform.parent = null;
        UnityEngine.Object.Destroy(_highlightObject);
        _highlightObject = null;

        _container.Use<IMapRectDrawer>().Bind(_targetView);
    }

    protected void SetEditObjectShader()
    {
        if (_targetView == null) return;

        var clickable = _targetView.Clickable;
        if (clickable == null) return;

         // Both names get the same shader, so the object looks the same whether or not it counts
         // as selected.
         clickable.mSelectedShaderName = "Mobile-SelectedBuildingZTested";
         clickable.mUnselectedShaderName = "Mobile-SelectedBuildingZTested";
         clickable.ResetShaders();
    }

    protected void SetDefaultObjectShader()
    {
        if(_targetView == null || _targetView.GameInstance == null)
        {
            return;
        }

        var clickable = _targetView.CurrentInstance.GetComponentInChildren<Clickable>();
        if (clickable == null)
        {
            return;
        }

        clickable.ResetShaders();
    }

    protected virtual void SelectTarget()
    {
        SetEditObjectShader();
        // Removing first forces a fresh highlight, because CreateHighlight returns early while one
        // exists.
        RemoveHighlight();
        CreateHighlight();

        // Item id 0 is passed when there is no model.
        var itemId = _targetModel != null ? _targetModel.ItemId : 0;
        _dragger.ValidateInitialPosition(_targetView.GetGridBounds(), itemId);
    }

    protected void DeleteFakeObject()
    {
        // This runs while _targetView is still set, because RemoveHighlight rebinds that view to
        // the rect drawer.
        RemoveHighlight();
        // remove after use
        if (_targetView == null)
        {
            return;
        }

        _container.Use<IMapView>().RemoveObjectView(_targetView);
        _targetView.Destroy();
        _targetView = null;
    }
}
