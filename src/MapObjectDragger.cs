/*
 * Moves a map object with the pointer on a one-unit grid and reports whether its footprint may be
 * placed there. StartDrag records the view, model and definition, works out the grab offset and
 * runs one Update; each later frame snaps the pointer position, moves the view and highlight,
 * re-checks placement against the obstacle model and selects intersecting objects, stopping when
 * the view or camera is lost. StopDrag returns the final validity and clears the drag.
 * GetValidPosition chooses a spawn point near the screen center, lining up repeated decor along a
 * remembered flow direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Values are in enumeration order, so GetDirection tries None first, then Down, Up, Left and
/// Right.
/// </summary>
public enum MapObjectFlowDirection
{
    None = 0,
    Down = 1,
    Up = 2,
    Left = 3,
    Right = 4
}

internal static class MapObjectFlowDirectionExtensions
{

    /// <summary>
    /// Shifts a copy of the rect by one full width or height; for a 2x3 rect at (10,5), Down gives
    /// Y 2 and Right gives X 12, while None returns it unchanged.
    /// </summary>
    public static MapRect MoveRectInFlowDirection(this MapObjectFlowDirection direction, MapRect objectMapRect)
    {
        MapRect newRect = new MapRect(objectMapRect);

        switch (direction)
        {
            case MapObjectFlowDirection.Down:
                newRect.Y -= newRect.Height;
                break;
            case MapObjectFlowDirection.Up:
                newRect.Y += newRect.Height;
                break;
            case MapObjectFlowDirection.Left:
                newRect.X -= newRect.Width;
                break;
            case MapObjectFlowDirection.Right:
                newRect.X += newRect.Width;
                break;
        }

        return newRect;
    }

    public static MapObjectFlowDirection GetDirection(MapRect objectRectBounds, MapObstaclesModel mapObstacleModel)
    {
        MapObjectFlowDirection result = MapObjectFlowDirection.None;

        // Enum.GetValues includes None, whose rect is the input itself, so a caller only gets a
        // real direction when the input rect is blocked.
        var vals = Enum.GetValues(typeof(MapObjectFlowDirection));
        foreach (MapObjectFlowDirection dir in vals)
        {
            MapRect newMapRect = new MapRect(dir.MoveRectInFlowDirection(objectRectBounds));
            if (mapObstacleModel.PlacementAllowed(newMapRect, 0))
            {
                result = dir;
                break;
            }
        }

        return result;
    }
}

/// <summary>
/// Dragger for maps. Cannot be used for popups
/// </summary>
[CreateMonoObject("Managers", true)]
public class MapObjectDragger : ServiceBaseMonoBehaviour, IMapObjectDragger
{
    /// <summary>
    /// Pointer positions are snapped to multiples of this step.
    /// </summary>
    private const int _gridStep = 1;

    protected IMapObjectView _draggingView;
    private IMapObjectModel _draggingModel;
    private MapObjectDefinition _draggingDefinition;
    private TextHintData _statusHint;

    protected Vector3 _selectionOffset;
    /// <summary>
    /// Null forces the next Update to reposition, since a null never equals a snapped position.
    /// </summary>
    private Vector3? _prevPos;

    private MeshRenderer _highlight;
    private MapObjectFlowDirection _flowDirection;

    /// <summary>
    /// Objects currently selected because they overlap the dragged footprint; each refresh
    /// deselects those that no longer overlap.
    /// </summary>
    private List<Clickable> _highlightedObjects = new List<Clickable>();

    public event Action<bool> OnValidatePosition;
    public event Action<IMapObjectView> DragStarted;
	public event Action<IMapObjectView> DragStoped;

    private MapObstaclesModel _mapObstaclesProxy
    {
        get
        {
            return Use<IDataCenter>().MapObstaclesProxy;
        }
    }

    private IMapView _mapView
    {
        get
        {
            return Use<IMapView>();
        }
    }

    public IMapObjectView DraggingView
    {
        get
        {
            return _draggingView;
        }
    }

    public GameObject Highlight
    {
        get
        {
            // Unity's object truth test makes this null when no renderer was found or it was
            // destroyed.
            return _highlight ? _highlight.gameObject : null;
        }
        set
        {
            // Only the first MeshRenderer in the given object's children is kept; the tint colour
            // is set on its material.
            _highlight = value.GetComponentInChildren<MeshRenderer>();
        }
    }

    public bool IsValidPosition { get; private set; }

    public string PreviousMapObjectTypeId { get; set; }

    /// <summary>
    /// Starts in a valid state with no flow direction remembered.
    /// </summary>
    public void Start()
    {
        IsValidPosition = true;
        _flowDirection = MapObjectFlowDirection.None;
    }

    // Испокользуем блокировку коллизии, для подсветки их и блокировки строитель стройки.
    private void HighlightIntersections(MapRect rect, bool dontHighlihghtSameRect = false)
    {
        // Item id 0 is passed when no model is being dragged.
        int itemId = _draggingModel != null ? _draggingModel.ItemId : 0;
        var intersections = _mapObstaclesProxy.GetIntersectingIDs(rect, itemId);
        var newHighlightedObjects = new List<Clickable>();

        foreach (int ids in intersections)
        {
            var view = _mapView.GetView(ids) as IMapObjectView;
            if (view == null)
            {
                continue;
            }

            // When requested, an object whose grid bounds exactly equal the checked rect is not
            // selected.
            if (dontHighlihghtSameRect && view.GetGridBounds().Equals(rect))
            {
                continue;
            }

            var clickable = view.Clickable;
            newHighlightedObjects.Add(clickable);

            if (!clickable.Selected)
            {
                clickable.Select();
            }
        }

        // Objects kept in both lists are neither deselected nor selected again.
        foreach (var clickable in _highlightedObjects)
        {
            if (!newHighlightedObjects.Contains(clickable))
            {
                clickable.Deselect();
            }
        }

        _highlightedObjects = newHighlightedObjects;
    }

    public void DestroyHighlights()
    {
        foreach (var clickable in _highlightedObjects)
        {
            clickable.Deselect();
        }

        _highlightedObjects.Clear();
    }

    // Таска нужна чтобы объект следовал за пальцем в буду, а так же для подсветки.
    private void Update()
    {
        // Losing the main camera ends the drag, since pointer positions can no longer be mapped
        // onto the plane.
        if (_draggingView != null)
        {
            if (Camera.main == null)
            {
                StopDrag();
                return;
            }

            // Subtracting the grab offset keeps the object at the same distance from the pointer
            // as when dragging began.
            var position = ToolHelper.ScreenToPlanePoint(Input.mousePosition) - _selectionOffset;
            position = ToolHelper.FixStep(position, _gridStep);
            // All work below runs only when the snapped position changes, not every frame.
            if (_prevPos != position)
            {
                _draggingView.SetPosition(position);

                SetHighlightPosition(_draggingView.CalcViewCenter());

                _prevPos = position;
                MapRect gridBounds = _draggingView.GetGridBounds();

                int itemId = _draggingModel != null ? _draggingModel.ItemId : 0;
                // Validity, tint, hint and intersection selection are all refreshed from the new
                // grid bounds.
                IsValidPosition = CheckValidPosition(gridBounds, itemId);

                if (_highlight)
                {
                    _highlight.material.SetColor("_TintColor", IsValidPosition ? Color.green : Color.red);
                }

                UpdateStatusHint();

                HighlightIntersections(gridBounds);
            }
        }
    }

    private void SetHighlightPosition(Vector3 centerOfHighlightObject)
    {
        if (!_highlight)
        {
            return;
        }

        _highlight.transform.position = centerOfHighlightObject;
    }

    // Показываем или убираем хинт "нельзя поставить сюда", при закрытии меню само скроется
    private void UpdateStatusHint()
    {
        if (!IsValidPosition)
        {
            AddHint();
        }
        else
        {
            RemoveHint();
        }
    }

    private void AddHint()
    {
        // At most one hint is bound while the position stays invalid.
        if (_statusHint != null)
        {
            return;
        }

        _statusHint = new TextHintData
                            {
                                Text = Locale.Instance.GetString("cant_place_here")
                            };

        HintManager.Instance.BindHint(_draggingView.Clickable, _statusHint);
    }

    private void RemoveHint()
    {
        // The hint data is dropped even when there is no clickable to unbind it from.
        if (_draggingView != null && _draggingView.Clickable != null)
        {
            HintManager.Instance.UnbindHint(_draggingView.Clickable);
        }

        _statusHint = null;
    }

    public void PauseDrag(bool _pause)
    {
        // Disabling the component stops Unity from calling Update, so the object stops following
        // the pointer.
        enabled = !_pause;
    }

    public void StartDrag(IMapObjectView view, int obstacleType, bool applyException = true, bool upgradeMode = false)
    {
        _draggingView = view;
        _draggingModel = _draggingView.Model;
        if (_draggingModel == null)
        {
            throw new Exception("Dragger error. Model is not IMapObjectModel");
        }

        // In upgrade mode the footprint comes from the next level's definition; a missing one
        // throws.
        _draggingDefinition = upgradeMode ? _draggingModel.Definition.UpgradeTypeDef : _draggingModel.Definition;

        if (_draggingDefinition == null)
        {
            throw new Exception("Dragger error. Definition is not MapObjectDefinition");
        }

        if (_draggingView.Clickable)
        {
            _draggingView.Clickable.EnableClickAnimation = false;
        }
        AddRigidbody();
        RemoveHint();

        // The offset is measured from TargetModelPosition, so the first Update places the object
        // there, snapped to the grid, instead of under the pointer.
        UpdateSelectionOffset();
        _prevPos = null;
        // Update is called directly so the view moves right away rather than waiting for the next
        // frame.
        Update();

        // Validity and intersections are checked again here using the model's own item id.
        IsValidPosition = CheckValidPosition(_draggingView.GetGridBounds(), _draggingModel.ItemId);
        HighlightIntersections(_draggingView.GetGridBounds());
        
        if (_draggingView.CurrentInstance != null)
        {
            UpdateStatusHint();
        }

        if (DragStarted != null)
        {
            DragStarted(_draggingView);
        }
    }

    public virtual void UpdateSelectionOffset()
    {
        _selectionOffset = ToolHelper.ScreenToPlanePoint(Input.mousePosition) - _draggingView.TargetModelPosition;
    }

    /// <summary>
    /// Returns false without any check when there is no view or no instance; either way the dragged
    /// view and model are cleared.
    /// </summary>
    public bool StopDrag()
    {
        DeleteRigidbody();
        if (_draggingView != null && _draggingView.CurrentInstance != null)
        {
            if (_draggingView.Clickable)
            {
                _draggingView.Clickable.EnableClickAnimation = false;
            }

			if (DragStoped != null)
			{
				DragStoped(_draggingView);
			}
            HintManager.Instance.BindHint(_draggingView);
            
            int itemId = _draggingModel != null ? _draggingModel.ItemId : 0;
            // The check must run before EndDrag clears the model whose item id it uses.
            bool valid = CheckValidPosition(_draggingView.GetGridBounds(), itemId);

            _prevPos = null;
            EndDrag();

            // Restoring IsValidPosition after EndDrag keeps the final answer readable once
            // dragging is over.
            IsValidPosition = valid;

            return valid;
        }
		EndDrag();
        return false;
    }

    private void AddRigidbody()
    {
        if (_draggingView == null || _draggingView.CurrentInstance == null)
        {
            return;
        }

        var draggedBody = _draggingView.CurrentInstance.GetComponent<Rigidbody>();
        if (draggedBody == null)
        {
            draggedBody = _draggingView.CurrentInstance.AddComponent<Rigidbody>();
            // A kinematic, fully frozen body without gravity is added only when the instance has
            // none.
            draggedBody.constraints = RigidbodyConstraints.FreezeAll;
            draggedBody.isKinematic = true;
            draggedBody.useGravity = false;
        }
    }

    private void DeleteRigidbody()
    {
        if (_draggingView == null || _draggingView.CurrentInstance == null)
        {
            return;
        }

        var rigid = _draggingView.CurrentInstance.GetComponent<Rigidbody>();
        if (rigid != null)
        {
            Destroy(rigid);
        }
    }

    // Проверяем, что объект можно было разместить
    public void ValidateInitialPosition(MapRect rect, int itemID = 0)
    {
        // Unlike Update, this checks a given rect without moving anything, and skips objects that
        // occupy exactly the same rect.
        IsValidPosition = CheckValidPosition(rect, itemID);

        if (_highlight != null)
        {
            _highlight.material.SetColor("_TintColor", IsValidPosition ? Color.green : Color.red);
        }

        HighlightIntersections(rect, true);
    }

    private bool CheckValidPosition(MapRect rect, int itemID = 0)
    {
        // Each placement check also fires OnValidatePosition with its result.
        bool result = _mapObstaclesProxy.PlacementAllowed(rect, itemID);

        if (OnValidatePosition != null)
        {
            OnValidatePosition(result);
        }

        return result;
    }

    private void EndDrag()
    {
        _draggingView = null;
        _draggingModel = null;
    }

    // Вычисление позиции в которую поставиться объект при его рождении
    public Vector3 PositionObjectInCenterOfScreen(MapObjectDefinition targetDefintion)
    {
        // Center of map object.
        Vector2 objectCenter = GetMapObjectCenter(targetDefintion);

        Vector3 center = new Vector3(Screen.width / 2f, Screen.height / 2f);
        var position = ToolHelper.ScreenToPlanePoint(center);

        //Shift center position of object and camera.
        position -= new Vector3(objectCenter.x, 0, objectCenter.y);

        return ToolHelper.FixStep(position, _gridStep);
    }

    public Vector3 GetValidPosition(MapObjectDefinition targetDefinition)
    {
        // Decor of the same type as PreviousMapObjectTypeId is placed in line after the previous
        // one; anything else resets the remembered direction.
        bool needToBePlacedInLine = IsObjectNeedToBePlacedInLine(targetDefinition);
        var targetRect = GetTargetObjectRect(targetDefinition);

        MapRect objectGridRect;
        if (needToBePlacedInLine)
        {
            objectGridRect = GetDecorValidPosition(targetRect);
        }
        else
        {
            _flowDirection = MapObjectFlowDirection.None;
            objectGridRect = GetMapObjectValidPosition(targetRect);
        }

        // When no free spot is found, the object falls back to the screen center and the flow
        // direction is reset.
        if (objectGridRect == null)
        {
            _flowDirection = MapObjectFlowDirection.None;
            return PositionObjectInCenterOfScreen(targetDefinition);
        }

        return new Vector3(objectGridRect.X, 0, objectGridRect.Y);
    }

    private MapRect GetDecorValidPosition(MapRect freeRect)
    {
        // Tries the screen-center footprint first; the remembered flow direction persists between
        // calls.
        MapRect objectGridRect = new MapRect(freeRect);
        if (_mapObstaclesProxy.PlacementAllowed(objectGridRect, 0))
        {
            return objectGridRect;
        }

        // A direction is chosen only once per run of decor and reused on later calls.
        if (_flowDirection == MapObjectFlowDirection.None)
        {
            _flowDirection = MapObjectFlowDirectionExtensions.GetDirection(objectGridRect, _mapObstaclesProxy);
        }

        if (_flowDirection != MapObjectFlowDirection.None)
        {
            objectGridRect = _flowDirection.MoveRectInFlowDirection(objectGridRect);

            if (_mapObstaclesProxy.PlacementAllowed(objectGridRect, 0))
            {
                return objectGridRect;
            }
        }

        // When the one-step move is blocked too, a general free-space search from the screen
        // center takes over.
        return GetMapObjectValidPosition(objectGridRect);
    }

    private bool IsObjectNeedToBePlacedInLine(MapObjectDefinition targetDefinition)
    {
        return PreviousMapObjectTypeId == targetDefinition.TypeId && targetDefinition.Category == "decor";
    }

    private MapRect GetMapObjectValidPosition(MapRect bounds)
    {
        MapRect objectGridRect = new MapRect(bounds);
        MapRect screenGridRect = GetCurrentScreenRect();

        // The search starts from the center cell of the visible square, truncated to integers.
        objectGridRect.X = (int)screenGridRect.Center.x;
        objectGridRect.Y = (int)screenGridRect.Center.y;

        // FindFreeSpaceFor may return null, which GetValidPosition handles.
        return _mapObstaclesProxy.FindFreeSpaceFor(objectGridRect);
    }

    public Vector2 GetMapObjectCenter(MapObjectDefinition targetDefintion)
    {
        // A null width or height counts as 0; a 4x2 definition gives a center of (2,1).
        return new Vector2(targetDefintion.Width.GetValueOrDefault() / 2f, targetDefintion.Height.GetValueOrDefault() / 2f);
    }

    private MapRect GetTargetObjectRect(MapObjectDefinition targetDefintion)
    {
        // With the 4x2 example and a screen-center plane point of (10.3,0,20.7), the position
        // becomes (8.3,0,19.7) before snapping, so the footprint is centred on screen.
        var position = PositionObjectInCenterOfScreen(targetDefintion);

        return new MapRect
                   {
                       X = (int)position.x,
                       Y = (int)position.z,
                       Height = targetDefintion.Height != null ? targetDefintion.Height.Value : 0,
                       Width = targetDefintion.Width != null ? targetDefintion.Width.Value : 0
                   };
    }

    private MapRect GetCurrentScreenRect()
    {
        Vector3 screenGridCenter = new Vector3(Screen.width / 2f, Screen.height / 2f);
        var center = ToolHelper.ScreenToPlanePoint(screenGridCenter);

        // Both points lie on the top screen edge, so their x difference is the visible width on
        // the plane.
        Vector3 point1 = ToolHelper.ScreenToPlanePoint(new Vector3(0, Screen.height));
        Vector3 point2 = ToolHelper.ScreenToPlanePoint(new Vector3(Screen.width, Screen.height));

        // The same value is used for width and height, so the rect is a square.
        float widthHeight = point2.x - point1.x;

        // With a span of 20 and center (3,0,7) this gives X -7, Y -3 and side 20; the side is
        // truncated before the integer halving, so 21 gives a half of 10.
        return new MapRect
                   {
                       X = (int)(center.x - (int)Math.Abs(widthHeight) / 2),
                       Y = (int)(center.z - (int)Math.Abs(widthHeight) / 2),
                       Width = (int)Math.Abs(widthHeight),
                       Height = (int)Math.Abs(widthHeight)
                   };
    }
}
