/*
 * Integer axis-aligned rectangle on the map grid, with X and Y as the minimum corner and XMax and
 * YMax at X+Width and Y+Height. Overlap tests treat the edges as open, so rects that only touch do
 * not intersect, while point containment includes the edges.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MapRect {
    public MapRect() {
        X = 0;
        Y = 0;
        Width = 0;
        Height = 0;
    }

    /// <summary>
    /// A negative width or height leaves all four values at 0 instead of throwing.
    /// </summary>
    public MapRect(int _x, int _y, int _width, int _height) {
        if (_width < 0 || _height < 0) {
            return;
        }

        X = _x;
        Y = _y;
        Width = _width;
        Height = _height;
    }

    /// <summary>
    /// A null source yields an all-zero rect.
    /// </summary>
    public MapRect(MapRect _from) {
        if (_from == null) {
            return;
        }

        X = _from.X;
        Y = _from.Y;
        Width = _from.Width;
        Height = _from.Height;
    }

    public int X {
        get;
        set;
    }

    public int Y {
        get;
        set;
    }

    public int Width {
        get;
        set;
    }

    public int Height {
        get;
        set;
    }


    //properties

    public int XMax {
        get {
            return X + Width;
        }
        set {
            // Setting an edge below the origin clamps the size to 0; the origin itself does not
            // move.
            Width = (value < X) ? 0 : value - X;
        }
    }

    public int YMax {
        get {
            return Y + Height;
        }
        set {
            Height = (value < Y) ? 0 : value - Y;
        }
    }

    public int Area {
        get {
            return Width*Height;
        }
    }

    /// <summary>
    /// Integer halves are used, so a width of 5 puts the center 2 cells from X. Setting Center
    /// truncates the point and shifts X and Y by the same halves, keeping the size.
    /// </summary>
    public Vector2 Center {
        get {
            return new Vector2() {
                x = X + Width / 2,
                y = Y + Height / 2
            };
        }
        set {
            X = (int)value.x - Width/2;
            Y = (int)value.y - Height/2;
        }
    }

    public void EnlargeRect(int _delta) {
        
        EnlargeWidth(_delta);
        EnlargeHeight(_delta);
    }

    /// <summary>
    /// X shifts left by half of delta using round-half-to-even, and the odd remainder is added
    /// again: delta 3 moves X by 2 and widens by 4, delta 2 moves X by 1 and widens by 2, and delta
    /// 1 leaves X and widens by 2.
    /// </summary>
    public void EnlargeWidth(int _delta) {
        
        X -= (int)Math.Round(_delta / 2d);
        Width += _delta + (int)Math.Round(_delta % 2d);
    }

    public void EnlargeHeight(int _delta) {

        Y -= (int)Math.Round(_delta / 2d);
        Height += _delta + (int)Math.Round(_delta % 2d);
    }

    /// <summary>
    /// Eight probe points: the four corners and the four edge midpoints, using integer halves.
    /// </summary>
    public List<Vector2> GetValidatingPoints() {
        return new List<Vector2>() {
            new Vector2(X, Y),
            new Vector2(X + Width/2, Y),
            new Vector2(X + Width,   Y),
            new Vector2(XMax, Y + Height/2),
            new Vector2(X + Width/2, YMax),
            new Vector2(X, Y + Height/2),
            new Vector2(X, Y + Height),
            new Vector2(XMax, YMax)
        };
    }

    /// <summary>
    /// Draws the outline in the XZ plane at height 10 and keeps it visible for 10000 seconds.
    /// </summary>
    public void DrawDebugRect(Color _color) {
        Debug.DrawLine(new Vector3(X, 10, Y),
                       new Vector3(X, 10, Y + Height),
                       _color, 10000);

        Debug.DrawLine(new Vector3(X,         10, Y),
                       new Vector3(X + Width, 10, Y),
                       _color, 10000);

        Debug.DrawLine(new Vector3(XMax, 10, YMax),
                       new Vector3(X, 10, Y + Height),
                       _color, 10000);

        Debug.DrawLine(new Vector3(XMax,        10, YMax),
                       new Vector3(X + Width,   10, Y),
                       _color, 10000);
    }

    public void DrawDebugCenter(Color _color) {
        Debug.DrawLine(new Vector3(Center.x,  10, Center.y),
                       new Vector3(Center.x, -10, Center.y),
                       _color, 10000);
    }


    /// <summary>
    /// True when the argument lies fully inside, with shared edges allowed; throws on null.
    /// </summary>
    public bool ContainsRect(MapRect _rect) {

        if (_rect == null) {
            throw new ArgumentNullException("_rect");
        }

        return (_rect.X   >= X) && 
               (_rect.Y   >= Y) && 
               (_rect.XMax <= XMax) && 
               (_rect.YMax <= YMax);
    }

    public bool Intersects(MapRect _rect) {

        if (_rect == null) {
            throw new ArgumentNullException("_rect");
        }

        // The comparisons are strict, so (0,0,2,2) and (2,0,2,2), which share only an edge, do not
        // intersect.
        if ((X < _rect.XMax) && (_rect.X < XMax) && (Y < _rect.YMax) && (_rect.Y < YMax)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares the edges rather than the references, and throws on null instead of returning
    /// false.
    /// </summary>
    public bool Equals(MapRect _rect) {

        if (_rect == null) {
            throw new ArgumentNullException("_rect");
        }

        if ((X == _rect.X) &&
            (XMax == _rect.XMax) &&
            (Y == _rect.Y) &&
            (YMax == _rect.YMax)) {

            return true;
        }

        return false;
    }

    public bool Contains(Vector2 _point) {

        return ((_point.x <= XMax) && 
                (_point.x >= X) && 
                (_point.y <= YMax) && 
                (_point.y >= Y));
    }

    public override string ToString() {
        return string.Format("(x: {0}, y: {1}, w: {2}, h: {3})", X, Y, Width, Height);
    }
}
