/*
 * Tutorial arrow that points at a target Transform. SetTarget stores the target, container and
 * orientation, rotates the arrow and places it at the matching edge of the target's bounds. It
 * then starts a ping-pong tween and hides the sprite. Each Update follows the target when it
 * moves, reveals the sprite once CanStart allows it, keeps the panel depth raised, and destroys
 * the arrow when the target is gone. Bounds come from uGUI corners for a RectTransform and from
 * NGUI widgets otherwise, in the container's local space so they match the arrow's localPosition.
 */
using System;

using UnityEngine;

public class TutorialArrowElement : MonoBehaviour
{
    [SerializeField]
    private UISprite ArrowView;

    [SerializeField]
    private Transform mTarget;
    private Transform mContainer;
    [SerializeField]
    private Vector3 mCachedPosition;
    private Orientation mOrientation;
    private UIPanel mPanel;

    private bool mPositionChangedFirstTime;
    private const int MAX_WAIT_UPDATES = 5;
    private int currentUpdate;

    private const float ROTATION_ANGLE = 90;

    void Update()
    {
        if (mTarget)
        {
            // Comparing against the cached world position skips the bounds work while the target
            // stays still.
            if (mTarget.position != mCachedPosition)
                UpdatePositon();

            if (CanStart)
                if(!ArrowView.gameObject.activeSelf)
                    NGUITools.SetActive(ArrowView.gameObject, true);

            // NGUI's AdjustDepth adds to the depth, so this lifts the arrow's panels by 1000 while
            // they sit below that, keeping the arrow above ordinary GUI.
            if (mPanel.depth < 1000)
                NGUITools.AdjustDepth(gameObject, 1000);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns true once a position change has been latched, or after the counter passes
    /// MAX_WAIT_UPDATES. With no change, the first six calls return false and the seventh returns
    /// true.
    /// </summary>
    private bool CanStart
    {
        get
        {
            if (mPositionChangedFirstTime) return true;

            mPositionChangedFirstTime = mTarget.position != mCachedPosition;
            if (mPositionChangedFirstTime || currentUpdate > MAX_WAIT_UPDATES)
                return true;

            currentUpdate++;
            return false;
        }
    }

    private void CreateTweener()
    {
        var start = ArrowView.transform.localPosition;
        // The offset is along ArrowView's local x. Because an ancestor is rotated by orientation,
        // the 20-unit sway follows the direction the arrow points.
        start.x += 20;

        var anim = TweenPosition.Begin(ArrowView.gameObject, 0.5f, start);
        anim.style = UITweener.Style.PingPong;
        anim.method = UITweener.Method.EaseInOut;
    }

    /// <summary>
    /// Puts the arrow at the middle of the target edge named by the orientation. Example: bounds
    /// centred at (0,0) with size 100 by 40 and Right give (50,0).
    /// </summary>
    private Vector3 CalculateArrowPos(Bounds  _targetBounds)
    {
        var arrowPos = _targetBounds.center;
        switch (mOrientation)
        {
            case Orientation.Right:
                arrowPos.x += _targetBounds.size.x / 2;
                break;
            case Orientation.Top:
                arrowPos.y += _targetBounds.size.y / 2;
                break;
            case Orientation.Left:
                arrowPos.x -= _targetBounds.size.x / 2;
                break;
            case Orientation.Bottom:
                arrowPos.y -= _targetBounds.size.y / 2;
                break;
            default:
                throw new System.Exception(string.Format("Undefined handler for TutorialArrow.Orientation {0}", mOrientation.ToString()));
        }
        return arrowPos;
    }


    public void SetTarget(Transform _target, Orientation _orientation)
    {
        mTarget = _target;
        // The container is the arrow's parent, so bounds computed in its space can be assigned
        // directly to localPosition.
        mContainer = gameObject.transform.parent.transform;
        mOrientation = _orientation;
        mPanel = gameObject.GetComponent<UIPanel>();

        // The z rotation is the orientation's integer value times 90 degrees.
        gameObject.transform.Rotate(0, 0, (int)mOrientation * ROTATION_ANGLE);

        UpdatePositon();
        CreateTweener();

        ArrowView.MakePixelPerfect();
        // The sprite starts hidden, and Update reveals it when CanStart allows.
        NGUITools.SetActive(ArrowView.gameObject, false);
    }

    public void UpdatePositon()
    {
        var targetAsRectTransform = mTarget as RectTransform;
        Bounds targetBounds = (targetAsRectTransform == null) ? CalulateBounds(mContainer, mTarget) : CalulateBoundsFromUgui(mContainer, targetAsRectTransform);

        gameObject.transform.localPosition = CalculateArrowPos(targetBounds);
        mCachedPosition = mTarget.position;
    }

    public Bounds CalulateBoundsFromUgui(Transform _root,RectTransform _child)
    { 
        Bounds bounds = new Bounds();
        Vector3[] worldSpaceCorners = new Vector3[4];
        _child.GetWorldCorners(worldSpaceCorners);
        // Corners run bottom-left, top-left, top-right, bottom-right, so corners 0 and 2 give
        // the min and max corners of the rect.
        bounds.min = worldSpaceCorners[0];
        bounds.max = worldSpaceCorners[2];
        Matrix4x4 worldToLocal = _root.worldToLocalMatrix;
        bounds.min = worldToLocal.MultiplyPoint3x4(bounds.min);
        bounds.max = worldToLocal.MultiplyPoint3x4(bounds.max);
        return bounds;
    }

    Bounds CalulateBounds(Transform _root,Transform _child)
    {
        var widget = _child.GetComponent<UIWidget>();
        if (widget == null)
        {
            // Without a widget on the target itself, the bounds cover the widgets under it,
            // inactive ones included.
            return NGUIMath.CalculateRelativeWidgetBounds(_root, _child, true, true);
        }

        // Starting from the extreme float values lets the first corner set both min and max.
        // Taking min and max per axis gives an axis-aligned box even when the widget is rotated
        // relative to the container.
        Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        Matrix4x4 worldToLocal = _root.worldToLocalMatrix;
        Vector3[] worldCorners = widget.worldCorners;

        for (int j = 0; j < 4; ++j)
        {
            Vector3 v = worldToLocal.MultiplyPoint3x4(worldCorners[j]);

            vMax = Vector3.Max(v, vMax);
            vMin = Vector3.Min(v, vMin);
        }

        Bounds bounds = new Bounds(vMin, Vector3.zero);

        bounds.Encapsulate(vMax);

        return bounds;
    }

    /// <summary>
    /// Only the exact lowercase words are accepted; anything else, including "Left", throws.
    /// </summary>
    public static Orientation ParseOrientation(string _source)
    {
        switch (_source)
        {
            case "left":
                return Orientation.Left;
            case "right":
                return Orientation.Right;
            case "top":
                return Orientation.Top;
            case "bottom":
                return Orientation.Bottom;
            default:
                throw new Exception(string.Format("Can't parse {0}. Only those words allowed: left, right, top, bottom.", _source));
        }
    }
}
