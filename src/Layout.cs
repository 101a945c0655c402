/*
 * Positions the child transforms in elements along one axis, horizontal or vertical. Spacing comes
 * from each child's NGUI widget bounds or from a fixed cell size, plus offset between cells.
 * Reposition moves a cursor across the active elements using GetAlignOffset and GetNextPosition.
 * It then shifts the whole run by the Align mode and moves each element across the axis by
 * ElementAlign, optionally rounding to whole units. Unless forced, repositioning runs only after
 * Start. Update triggers it from inspector flags or when an element's active state changes.
 * Afterwards it raises OnReposition and fits any BoxCollider to the bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Transform))]
[ExecuteInEditMode]
public class Layout : UIWidgetContainer
{
    [HideInInspector]
    [SerializeField]
    private Camera uiCamera = null;

    public bool resetElements = false;

    public bool repositionNow = false;

    public bool sorted = false;

    public bool runOnlyOnce = false;

    /// <summary>
    /// Passed to the NGUI bounds calculation for each element and for the collider.
    /// </summary>
    public bool considerInacitve = false;

    public bool pixelSnapping = false;

    public UIGrid.Arrangement arrangement = UIGrid.Arrangement.Horizontal;

    public bool useFixedCellSize = false;

    public Vector3 offset = Vector3.zero;

    public Vector3 fixedCellSize = Vector3.zero;

    /// <summary>
    /// When set, elements that Disabler.GetActive reports as inactive are skipped like inactive
    /// GameObjects.
    /// </summary>
    [NonSerialized]
    public bool checkDisabler;

    public event Action OnReposition;

    [SerializeField]
    private Align elementAlign = Align.Center;
    public Align ElementAlign
    {
        // Repositions only on an actual change; the Align setter works the same way.
        set 
        {
            if (elementAlign == value)
            {
                return;
            }

            elementAlign = value;
            Reposition();
        }
        get 
        { 
            return elementAlign;
        }
    }

    [SerializeField]
    private Align align = Align.Center;
    public Align Align
    {
        set 
        {
            if (align == value)
            {
                return;
            }

            align = value;
            Reposition();
        }
        get 
        { 
            return align; 
        }
    }

    [SerializeField]
    private List<Transform> elements;
    public List<Transform> Elements
    {
        get
        {
            return elements;
        }
    }

    [SerializeField]
    private bool _addCollider = false;

    private bool mStarted;

    private Transform mTrans;

    /// <summary>
    /// Detaches every current child, so children missing from _elements end up unparented. It then
    /// parents the given elements in their given order and lays them out.
    /// </summary>
    public void Init(IEnumerable<Transform> _elements)
    {
        if (mTrans == null)
        {
            mTrans = this.transform;
        }

        mTrans.DetachChildren();

        elements = _elements.ToList<Transform>();

        foreach (var element in elements)
        {
            element.parent = mTrans;
        }

        Reposition();
    }

    public Transform this[int _index]
    {
        get
        {
            return elements[_index];
        }
    }

    private static int SortByName(Transform _a, Transform _b) { return string.Compare(_a.name, _b.name); }

    public int Count
    {
        get
        {
            return elements.Count;
        }
    }

    public void AddFirst(Transform _element)
    {
        Insert(0, _element);
    }

    /// <summary>
    /// Unlike Init and ResetElements, the add and remove methods do not reposition. Update
    /// repositions later when it notices a change through the visibility check.
    /// </summary>
    public void AddLast(Transform _element)
    {
        elements.Add(_element);
        _element.parent = this.transform;
    }

    public void Remove(Transform _element)
    {
        elements.Remove(_element);
        // The removed transform is moved to the scene root, not destroyed.
        _element.parent = null;
    }

    public void RemoveAt(int _index)
    {
        Transform _transform = elements[_index];
        elements.RemoveAt(_index);
        _transform.parent = null;
    }

    public void Insert(int _index, Transform _element)
    {
        elements.Insert(_index, _element);
        // AddFirst also comes through here; a transform already anywhere under this one keeps its
        // current parent.
        if (!_element.IsChildOf(this.transform))
        {
            _element.parent = this.transform;
        }
    }

    public bool Contains(Transform _element)
    {
        return elements.Contains(_element);
    }

    public int IndexOf(Transform _element)
    {
        return elements.IndexOf(_element);
    }

    /// <summary>
    /// Rebuilds the list from the direct children in hierarchy order, inactive ones included. When
    /// sorted is set, it orders them by name with string.Compare.
    /// </summary>
    public void ResetElements()
    {
        elements = new List<Transform>();
        foreach (Transform element in transform)
        {
            elements.Add(element);
        }

        if (sorted)
        {
            elements.Sort(SortByName);
        }

        Reposition();
    }

    private void Awake()
    {
        if (elements == null)
        {
            elements = new List<Transform>();
        }
    }

    private void Start()
    {
        mStarted = true;
        // A forced start with five passes, since Reposition returns early before mStarted is set.
        Reposition(true, 5);
    }

    public void OnEnable()
    {
        Reposition();
    }

    private void Update()
    {
        if (resetElements)
        {
            resetElements = false;
            ResetElements();
        }
        else if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
        else
        {
            CheckElementsVisibility();
        }
    }

    private void LateUpdate()
    {
        // The flag and visibility checks run in both Update and LateUpdate.
        Update();
    }

    /// <summary>
    /// Packs each element's activeSelf into a bit mask that starts from a leading 1, so leading
    /// inactive elements still change the value. Example: active, inactive, active gives 1 -&gt; 3
    /// -&gt; 6 -&gt; 13. A null element triggers a reposition, which drops it.
    /// </summary>
    private void CheckElementsVisibility()
    {
        int newMap = 1;
        for (int i = 0; i < elements.Count; ++i)
        {
            if (elements[i] == null)
            {
                Reposition();
                return;
            }

            newMap <<= 1;
            newMap += elements[i].gameObject.activeSelf ? 1 : 0;
        }

        if (newMap != _visibilityMap)
        {
            _visibilityMap = newMap;
            Reposition();
        }
    }

    private int _visibilityMap = 0;

    public void Reposition()
    {
        Reposition(false);
    }

    /// <summary>
    /// Each pass recomputes every position from scratch. An empty list, or one with no active
    /// elements, returns before OnReposition, the runOnlyOnce check and the collider update.
    /// </summary>
    public void Reposition(bool force, int iterations = 1)
    {
        if (!force && !mStarted)
        {
            return;
        }

        for (int i = 0; i < iterations; ++i)
        {
            elements.RemoveAll(p => p == null);

            int length = elements.Count;
            if (length == 0) { return; }

            Vector3 totalSize = Vector3.zero;
            Vector3 cumulatedOffset = Vector3.zero;

            List<TranslateRecord> 
                    trs = new List<TranslateRecord>();
            for (int ind = 0; ind < length; ++ind)
            {
                Transform t = elements[ind];
                GameObject currGameObject = t.gameObject;
                if (!currGameObject.activeSelf || (checkDisabler && !Disabler.GetActive(currGameObject)))
                {
                    continue;
                }

                if(!useFixedCellSize)
                {
                    // Moves the cursor so the element's leading edge sits on it. Example,
                    // horizontal: origin 0 and bounds from -50 to 50 give +50, putting the left
                    // edge at the cursor.
                    Vector3 alignOffset = GetAlignOffset(t, arrangement, Align.Begin);
                    cumulatedOffset += alignOffset;
                }
                // Depth is not laid out; each element keeps its own local z.
                cumulatedOffset.z = t.localPosition.z;
                trs.Add(new TranslateRecord()
                { 
                    transform = t,
                    position = cumulatedOffset
                });

                // After the last element, cumulatedOffset holds the run's end plus one trailing
                // offset.
                cumulatedOffset = GetNextPosition(t, ref cumulatedOffset);
            }

            if (trs.Count == 0)
            {
                return;
            }

            // Begin leaves the run starting at zero. End puts the end at zero; Center centres it.
            // Example: two 100-wide elements, offset.x 10, give positions 50 and 160 and a cursor
            // of 220. Center then shifts by (10 - 220) / 2 = -105, giving -55 and 55. None cancels
            // the first element's edge shift, so its origin sits at zero.
            Vector3 alignTranslate = Vector3.zero;
            if (align == Align.End)
            {
                alignTranslate = this.offset - cumulatedOffset;
            }
            else if (align == Align.Center)
            {
                alignTranslate = (this.offset - cumulatedOffset) / 2.0f;
            }
            else if (align == Align.None)
            {
                Vector3 firstElementShift = GetAlignOffset(trs[0].transform, arrangement, Align.Begin);
                alignTranslate = -firstElementShift;
            }

            // Cross-axis alignment uses the other axis together with elementAlign.
            UIGrid.Arrangement inversedArrangement = (arrangement == UIGrid.Arrangement.Horizontal) ? UIGrid.Arrangement.Vertical : UIGrid.Arrangement.Horizontal;
            foreach (var tr in trs)
            {
                Transform t = tr.transform;
                var position = tr.position + alignTranslate + GetAlignOffset(t, inversedArrangement, elementAlign);

                if (pixelSnapping)
                {
                    SnapToPixels(ref position);
                }

                t.localPosition = position;
            }
        }

        if (OnReposition != null)
        {
            OnReposition();
        }

        if (runOnlyOnce && Application.isPlaying)
        {
            // Destroy is deferred, so the collider fitting below still runs in this call.
            Destroy(this);
        }

        BoxCollider _bc = GetComponent<BoxCollider>();
        if (_addCollider && _bc == null)
        {
            _bc = this.gameObject.AddComponent<BoxCollider>();
        }

        if (_bc != null)
        {
            Bounds _bounds = CalculateBounds(this.transform);
            _bc.center = _bounds.center;
            _bc.size = _bounds.size;
        }
    }

    private struct TranslateRecord
    {
        public Transform transform;
        public Vector3 position;
    }

    private static void SnapToPixels(ref Vector3 _position)
    {
        _position.x = Mathf.RoundToInt(_position.x);
        _position.y = Mathf.RoundToInt(_position.y);
        _position.z = Mathf.RoundToInt(_position.z);
    }

    /// <summary>
    /// Returns the gap between the transform's origin point and the chosen edge of its bounds, on
    /// one axis only. Horizontal uses x, with Begin at min and End at max. Any other arrangement
    /// uses y, where Begin is the top (max) and End is the bottom (min). None returns zero.
    /// </summary>
    private Vector3 GetAlignOffset(Transform _transform, UIGrid.Arrangement _arrangement, Align _align = Align.Begin)
    {
        Vector3 _alignOffset = Vector3.zero;

        Bounds _relativeBounds = CalculateBounds(_transform);
        Matrix4x4 _localToWorld = _transform.localToWorldMatrix;

        Vector3 _relativeCenter = _localToWorld.MultiplyPoint3x4(Vector3.zero);
        switch (_arrangement)
        {
            case UIGrid.Arrangement.Horizontal:
                switch (_align)
                {
                    case Align.Begin:
                        _alignOffset.x = _relativeCenter.x - _relativeBounds.min.x;
                        break;
                    case Align.End:
                        _alignOffset.x = _relativeCenter.x - _relativeBounds.max.x;
                        break;
                    case Align.Center:
                        _alignOffset.x = _relativeCenter.x - _relativeBounds.center.x;
                        break;
                    default:
                        break;
                }
                break;
            default:
                switch (_align)
                {
                    case Align.End:
                        _alignOffset.y = _relativeCenter.y - _relativeBounds.min.y;
                        break;
                    case Align.Begin:
                        _alignOffset.y = _relativeCenter.y - _relativeBounds.max.y;
                        break;
                    case Align.Center:
                        _alignOffset.y = _relativeCenter.y - _relativeBounds.center.y;
                        break;
                    default:
                        break;
                }
                break;
        }

        return _alignOffset;
    }

    private Bounds CalculateBounds(Transform _transform)
    {
        return NGUIMath.CalculateRelativeWidgetBounds(_transform, considerInacitve);
    }

    /// <summary>
    /// Advances the cursor by offset plus either the fixed cell size or the distance from the
    /// element's origin to its far edge. Horizontal steps add to x. Vertical steps lower y, because
    /// min.y minus the origin is normally negative.
    /// </summary>
    private Vector3 GetNextPosition(Transform _transform, ref Vector3 _lastPosition)
    {
        Vector3 _pos = _lastPosition + offset;

        if (useFixedCellSize)
        {
            switch (arrangement)
            {
                case UIGrid.Arrangement.Horizontal:
                    _pos.x += fixedCellSize.x;
                    break;
                default:
                    _pos.y -= fixedCellSize.y;
                    break;
            }
        }
        else
        {
            Matrix4x4 _localToWorld = _transform.localToWorldMatrix;
            Vector3 _relativeCenter = _localToWorld.MultiplyPoint3x4(Vector3.zero);
            Bounds _relativeBounds = CalculateBounds(_transform);

            switch (arrangement)
            {
                case UIGrid.Arrangement.Horizontal:
                    _pos.x += _relativeBounds.max.x - _relativeCenter.x;
                    break;
                default:
                    _pos.y += _relativeBounds.min.y - _relativeCenter.y;
                    break;
            }
        }

        return _pos;
    }

    /// <summary>
    /// Only the vertical arrangement is handled; the horizontal one throws NotImplementedException.
    /// Width is fixed at 100. Height is the sum of every element's bound height, with no spacing
    /// added: heights 40 and 60 give 100.
    /// </summary>
    public void MakeWidget()
    {
        UIWidget _widget = this.GetComponent<UIWidget>();
        if (_widget == null)
        {
            _widget = this.gameObject.AddComponent<UIWidget>();
        }

        _widget.pivot = UIWidget.Pivot.TopLeft;
        this.gameObject.transform.localPosition = Vector3.zero;

        if (arrangement == UIGrid.Arrangement.Vertical)
        {
            var bounds = new Bounds();
            elements.ForEach(delegate(Transform e)
            {
                bounds.size = bounds.size + new Vector3(0, CalculateBounds(e).size.y, 0);
            });

            _widget.width = 100;
            _widget.height = (int)bounds.size.y;
        }
        else
        {
            throw new NotImplementedException();
        }
    }
}
