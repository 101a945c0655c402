/*
 * Base and text hint views. SetData remembers the component the hint belongs to. SetPosition
 * either places the view at a given local position or, for a map object, projects the object's
 * hint point or centre to the screen. In that second case it shifts the result so the hint's
 * widget bounds stay within the screen's left, right and top edges. TextHintView fills its label
 * from TextHintData and places itself at the centre of its component's bounds in the enclosing
 * NGUI panel, ignoring the passed position.
 */
using System;
using UnityEngine;

public abstract class HintViewBase : MonoBehaviour, IHintView {

    protected Component _clickedObject;

    public void Update() {

    }
    
    public GameObject Content {
        get { return gameObject; }
    }

    public virtual void SetData(HintData hintData, Component clickedObject) {
        _clickedObject = clickedObject;
    }

    public virtual void SetPosition(Vector2 _position) {
        gameObject.transform.localPosition = _position;
    }

    public virtual void SetPosition(IMapObjectView _view) {
        SetPosition(_view, gameObject);
    }

    protected void SetPosition(IMapObjectView _view, GameObject _go) {
        Vector3 pos;

        IObjectView view = _view;
          
        // Without a main camera the position is left as it was.
        if (Camera.main == null)
        {
            return;
        }

        // The view's own hint point is preferred. Otherwise the object's position plus its
        // definition's centre offset is used, and nothing moves if the view has no current
        // instance.
        if (view != null && view.GetHintPoint(out pos))
        {
            pos = ToolHelper.PlaneToScreenPoint(pos);
        }
        else
        {
            if (_view.CurrentInstance == null)
            {
                return;
            }
            pos = ToolHelper.PlaneToScreenPoint(_view.Position + _view.Model.Definition.DefCenterOffset);
        }

        // x becomes x - width/2 and y becomes height/2 - y, in integer halves. On a
        // 1080-pixel-high screen, y = 800 ends at 540 - 800 = -260.
        pos.x -= Screen.width/2;
        pos.y -= -Screen.height/2;
        pos.y =  Screen.height - pos.y;

        

        // The position is applied before measuring, so the bounds below reflect the new placement.
        gameObject.transform.localPosition = pos;

        var boundsRelativeToHint = NGUIMath.CalculateRelativeWidgetBounds(UICamera.currentCamera.transform, _go.transform);
       
        
        // Each edge is pulled back by its overshoot. On a 1920-wide screen a left edge at -1000
        // adds 40 to x, moving the edge to -960. The bottom edge is not clamped.
        if (boundsRelativeToHint.min.x < - Screen.width / 2)
        {
            pos.x -= boundsRelativeToHint.min.x + Screen.width / 2;
        }
        if (boundsRelativeToHint.max.x > Screen.width / 2)
        {
            pos.x -= boundsRelativeToHint.max.x - Screen.width / 2;
        }
        if (boundsRelativeToHint.max.y > Screen.height / 2)
        {
            pos.y -= boundsRelativeToHint.max.y - Screen.height / 2;
        }
        
        gameObject.transform.localPosition = pos;
    }

}

public class TextHintView : HintViewBase
{
    [SerializeField]
    protected UILabel mLabel;
    [SerializeField]
    protected UISprite mBack;

    TextHintData _textData;

    Vector2 defaultDelta = new Vector2(10, 10);
    Vector2 defaultDeltaTop = new Vector2(0, 0);

    /// <summary>
    /// Any data that isn't a TextHintData, or a subclass of it, throws.
    /// </summary>
    public override void SetData(HintData hintData, Component clickedObject) {
        base.SetData(hintData, clickedObject);
        
        _textData = hintData as TextHintData;

        if (_textData == null)
        {
            throw new System.Exception("Data must be TextHintData");
        }
        
        mLabel.text = _textData.Text;
        mLabel.color = _textData.TextColor;
    }

    public override void SetPosition(Vector2 _position) {
        // The hint only moves when the clicked object is known and sits under a UIPanel. Otherwise
        // the previous position stays.
        if (_clickedObject != null)
        {
            UIPanel panel = NGUIHelper.GetPanelInHierarchy(_clickedObject.transform);
            if (panel)
            {
                Bounds bounds = CalulateBounds(panel.transform, _clickedObject.transform);
                base.SetPosition(bounds.center);
            }
        }
    }

    /// <summary>
    /// A zero shift gives (0, 0) and any upward shift gives (0, 0) from defaultDeltaTop. A leftward
    /// shift gives (10, 10), exactly (0, -1) or another y of -1 with x &gt;= 0 gives (10, 27), and
    /// the rest, such as (1, 0), gives (30, 10).
    /// </summary>
    Vector2 CalcDelta(Vector2 _shift) {
        if (_shift.x == 0 && _shift.y == 0)
        {
            return Vector2.zero;
        }

        // top
        if (_shift.y > 0)
        {
            return defaultDeltaTop;
        }

        if (_shift.x < 0 || _shift.y > 0)
        {
            return defaultDelta;
        }

        // bottom
        if (_shift.y == -1)
        {
            return new Vector2(defaultDelta.x, 27);
        }

        return new Vector2(30, defaultDelta.y);
    }

    Bounds CalulateBounds(Transform _root, Transform _child) {
        // Without a UIWidget, NGUI's relative bounds of the child's widgets are used.
        UIWidget widget = _child.GetComponent<UIWidget>();
        if(widget == null)
        {
            return NGUIMath.CalculateRelativeWidgetBounds(_root, _child, true, true);
        }

        Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); 
        Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue); 

        Matrix4x4 worldToLocal = _root.worldToLocalMatrix; 
        Vector3[] vWorldCorners = widget.worldCorners; 

        // The widget's four world corners are mapped into _root's local space, and a per-axis min
        // and max is kept over them.
        for (int j = 0; j < 4; ++j) 
        { 
            Vector3 v = worldToLocal.MultiplyPoint3x4(vWorldCorners[j]); 
            vMax = Vector3.Max(v, vMax); 
            vMin = Vector3.Min(v, vMin); 
        }
        // A zero-size box at vMin that encapsulates vMax is exactly the min/max box of the
        // corners.
        Bounds bounds = new Bounds(vMin, Vector3.zero); 
        bounds.Encapsulate(vMax); 

        return bounds;
    }

    bool DragonScreenIsActive() {
        return GuiManager.I != null && GuiManager.I.Screen != null && GuiManager.I.Screen.Current is ScreenDragonMediator;
    }
}
