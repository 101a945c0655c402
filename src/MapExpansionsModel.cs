/*
 * Tracks the playable map area: the overall bounds come from "map.options.size", and unlocked
 * 32×32 regions are named "<col>x<row>" from "map.expansions" events. A full squares event
 * replaces the list and rebuilds every rectangle, while a single-square event can only add one.
 * IsValidSquare accepts a rectangle only when it lies inside the bounds and every region it
 * touches is unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapExpansionsModel : AContextEventHandler
{
    /// <summary>
    /// Region size in map cells; square "2x3" starts at (64, 96).
    /// </summary>
    public const int RegionWidth = 32;
    public const int RegionHeight = 32;

    private List<string> mSquares = new List<string>();
    /// <summary>
    /// Same names as mSquares mapped to their rectangles; both are kept in step through AddSquare.
    /// </summary>
    private Dictionary<string, MapRect> mSquaresRects = new Dictionary<string, MapRect>();

    public MapExpansionsModel(IServiceContainer container) : base(container)
    {
        MapBounds = new MapRect();
    }

    public MapRect MapBounds { get; private set; }

    public MapRect[] Squares
    {
        get
        {
            return mSquaresRects.Values.ToArray();
        }
    }

    public string[] SquaresNames
    {
        get { return mSquares.ToArray(); }
    }

    public event Action<MapRect> OnMapSizeChanged;

    public override void HandleContextEvent(string[] splitPropertyName, AJSValue propertyValue)
    {
        if (splitPropertyName[0] != "map")
        {
            throw new Exception("MapExpansionsModel received unfamiliar event (" + splitPropertyName[0] + ")!");
        }

        if (splitPropertyName.Length < 2)
        {
            throw new Exception("Not enough data");
        }

        switch (splitPropertyName[1])
        {
            case "options":
                if (splitPropertyName.Length == 3 && splitPropertyName[2] == "size")
                {
                    if (propertyValue.IsNull)
                    {
                        throw new ArgumentNullException("propertyValue");
                    }

                    MapRect bounds = new MapRect();
                    // left and back form the origin, and extents are differences: left 0 and right
                    // 128 give width 128.
                    bounds.X = propertyValue["left"].AsInt;
                    bounds.Y = propertyValue["back"].AsInt;
                    bounds.Width = propertyValue["right"].AsInt - bounds.X;
                    bounds.Height = propertyValue["front"].AsInt - bounds.Y;
                    MapBounds = bounds;
                    if (OnMapSizeChanged != null)
                    {
                        OnMapSizeChanged(MapBounds);
                    }
                }
                break;
            case "expansions":
                if (splitPropertyName.Length == 3)
                {
                    if (splitPropertyName[2] == "squares")
                    {
                        var list = new List<string>();
                        if (!propertyValue.IsNull)
                        {
                            var keys = propertyValue.GetPropertyNames();
                            foreach (var key in keys)
                            {
                                // Only keys whose value is boolean true count as unlocked.
                                if (propertyValue[key].IsBool && propertyValue[key].AsBool)
                                {
                                    list.Add(key);
                                }
                            }
                        }
                        mSquares = list;
                        CalculateSquares();
                    }
                }
                else if (splitPropertyName.Length == 4)
                {
                    string squareName = splitPropertyName[3];
                    // A false single-square value is ignored, so squares are never removed one at
                    // a time.
                    if (!propertyValue.AsBool) return;
                    if (!mSquares.Contains(squareName))
                    {
                        mSquares.Add(squareName);
                        AddSquare(squareName);
                    }
                }
                break;
        }
    }

    private void CalculateSquares()
    {
        mSquaresRects.Clear();
        for (int i = 0; i < mSquares.Count; i++)
        {
            AddSquare(mSquares[i]);
        }
    }

    private void AddSquare(string square)
    {
        var SquareCoords = square.Split('x');
        if (SquareCoords.Length != 2)
        {
            DebugLogs.D.LogError("Common", string.Format("Invalid squre at the map expandions '{0}'", square));
        }
        // "2x3" scales to (64, 96). Dictionary.Add throws on a duplicate name, which is why
        // callers clear first or check mSquares before adding.
        var x = int.Parse(SquareCoords[0]) * RegionWidth;
        var y = int.Parse(SquareCoords[1]) * RegionHeight;
        mSquaresRects.Add(square, new MapRect(x, y, 31, 31));
    }

    public bool IsValidSquare(MapRect _bounds)
    {
        if (!IsInField(_bounds))
        {
            return false;
        }

        if (!IsInExpandedArea(_bounds))
        {
            return false;
        }

        return true;
    }

    public bool IsInField(MapRect _bounds)
    {
        return MapBounds.ContainsRect(_bounds);
    }

    private bool IsInExpandedArea(MapRect _bounds)
    {
        // Columns of sample points: one per region step plus the far edge. With width 40, 40 / 32
        // + 2 = 3 columns at x offsets 0, 32 and 39. With width 1 there is a single column.
        var widthInSquares = (_bounds.Width / RegionWidth) + ((_bounds.Width > 1) ? 2 : 1);
        var heightInSquares = (_bounds.Height / RegionHeight) + ((_bounds.Height > 1) ? 2 : 1);

        var _testBounds = new MapRect()
        {
            X = _bounds.X,
            Y = _bounds.Y,
            Width = _bounds.Width - 1,
            Height = _bounds.Height - 1
        };

        for (var i = 0; i < widthInSquares; i++)
        {
            var x = _testBounds.X + ((i * RegionWidth > _testBounds.Width) ? _testBounds.Width : i * RegionWidth);

            for (var k = 0; k < heightInSquares; k++)
            {
                var y = _testBounds.Y + ((k * RegionHeight > _testBounds.Height) ? _testBounds.Height : k * RegionHeight);

                if (!PointIsInExpandedArea(x, y))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool PointIsInExpandedArea(int x, int y)
    {
        // Floor on a float division keeps negative coordinates in the correct region: x = -1 maps
        // to column -1, not 0.
        var horizontalSquare = (int)Math.Floor(x / (float)RegionWidth);
        var verticalSquare = (int)Math.Floor(y / (float)RegionHeight);

        string BlockName = horizontalSquare + "x" + verticalSquare;

        return mSquares.Contains(BlockName);
    }

    public MapRect[] GetSquares(string[] squares)
    {
        // Results follow dictionary order, not the requested order; unknown names are skipped.
        return mSquaresRects.Where(s => squares.Contains(s.Key)).Select((s) => { return s.Value; }).ToArray();
    }

    public MapRect GetSquare(string square)
    {
        if (!mSquaresRects.ContainsKey(square))
        {
            // An unknown square gives a default MapRect instead of throwing.
            return new MapRect();
        }
        return mSquaresRects[square];
    }
}
