/*
 * Recycles a fixed pool of item renderers in a vertically scrolling NGUI panel, so a long data
 * list needs renderers only for NumLines rows. Renderers is kept in row order from top to bottom,
 * and mCurrentLine is the data row shown by the pool's first row. When the container moves, Update
 * records the direction and UpdatePosiontions checks the pool's leading row. Once that row has
 * left the clip region, it moves the row past the other end, fills it with the matching data and
 * rotates it in the list. SetData must be called before scrolling, and UpdateIRs rebuilds the pool
 * from the children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OptScroller : MonoBehaviour, IDisposable
{
    [SerializeField] List<ItemRenderer> Renderers = null;
    [SerializeField] UIScrollView Draggable = null;
    [SerializeField] UIPanel Container = null;
    [SerializeField] int ItemSize = 0;
    [SerializeField] int ItemPerLine = 0;
    [SerializeField] int NumLines = 0;

    private enum Direction
    {
        Forward, Backward
    }

    private List<object> mData;
    private Transform[] mItemsCache;
    private Transform mContainerTransform;

    private int mMaxLines;
    private int mCurrentLine;

    private float mContainerPos;
    private Direction mDirection;

    void Awake()
    {
        mContainerTransform = Container.transform;
        mContainerPos = mContainerTransform.position.y;
    }

    void Update()
    {
        // Movements of 0.1 world units or less are ignored, and the stored position is left
        // unchanged.
        bool changed = Math.Abs(mContainerPos - mContainerTransform.position.y) > 0.1;
        if (changed)
        {
            UpdateDiection();
            UpdatePosiontions();
        }
    }

    private void UpdatePosiontions()
    {
        // Forward takes the top ItemPerLine renderers and backward takes the bottom ones;
        // Renderers must hold at least ItemPerLine items.
        int first = (mDirection == Direction.Forward) ? 0 : Renderers.Count - ItemPerLine;
        var subList = Renderers.GetRange(first, ItemPerLine);
        bool needMove = false;
        subList.ForEach(item =>
        {
            // Hidden renderers at the end of the data never trigger a move.
            if (IsDisplay(item) == false && item.gameObject.activeSelf)
            {
                needMove = true;
            }
        });

        if (needMove)
        {
            int nextLine = mCurrentLine;
            nextLine += (mDirection == Direction.Forward) ? 1 : -1;
            // Keeps the pool within the data rows. Example: 25 items at 4 per line give 7 rows;
            // with NumLines 5, mCurrentLine stays between 0 and 2.
            if (nextLine >= 0 && nextLine + NumLines <= mMaxLines)
            {
                for (int i = 0; i < subList.Count; i++)
                {
                    var item = subList[i];
                    // Forward fills the new bottom data row and backward fills the new top one.
                    // Example: nextLine 1, NumLines 5, ItemPerLine 4 gives data indices 20 to 23;
                    // with 22 items, the last two renderers are hidden.
                    int offset = (mDirection == Direction.Forward)
                           ? (nextLine + NumLines - 1)
                           : (nextLine);
                    offset *= ItemPerLine;
                    offset = Math.Max(0, offset);
                    int dataIndex = i + offset;
                    item.gameObject.SetActive(dataIndex < mData.Count);
                    if (dataIndex < mData.Count)
                    {
                        item.SetData(mData[dataIndex]);
                    }

                    // The list is rotated only after the loop, so every item in the row is placed
                    // one ItemSize beyond the same end renderer.
                    var refItem = (mDirection == Direction.Forward) ? Renderers[Renderers.Count - 1] : Renderers[0];
                    float top = refItem.transform.localPosition.y;
                    var pos = new Vector3(item.transform.localPosition.x, top + (mDirection == Direction.Forward ? -ItemSize : ItemSize), item.transform.localPosition.z);
                    item.transform.localPosition = pos;
                }

                Renderers.RemoveRange(first, ItemPerLine);
                if (mDirection == Direction.Forward)
                {
                    Renderers.AddRange(subList);
                }
                else
                {
                    Renderers.InsertRange(0, subList);
                }

                mCurrentLine = nextLine;
            }
        }
    }

    private void UpdateDiection()
    {
        if (mContainerPos < mContainerTransform.position.y)
        {
            mDirection = Direction.Forward;
        }
        else
        {
            mDirection = Direction.Backward;
        }

        mContainerPos = mContainerTransform.position.y;
    }

    /// <summary>
    /// Ceiling division: 25 items at 4 per line give 7 rows. ItemPerLine must be non-zero.
    /// </summary>
    private int CalculateLines()
    {
        int count = mData.Count;
        int lines = count / ItemPerLine;
        if (count % ItemPerLine > 0)
        {
            ++lines;
        }

        return lines;
    }

    private bool IsDisplay(Component item)
    {
        // Item bounds in container space are tested against finalClipRegion, read as centre x, y
        // and size z, w.
        var itemBounds = NGUIMath.CalculateRelativeWidgetBounds(mContainerTransform, item.transform);
        var clippingBounds = new Bounds(new Vector3(Container.finalClipRegion.x, Container.finalClipRegion.y), new Vector3(Container.finalClipRegion.z, Container.finalClipRegion.w));
        return clippingBounds.Intersects(itemBounds);
    }

    public void SetData(List<object> _dataList)
    {
        mData = _dataList;
        mMaxLines = CalculateLines();
        // Undoes the rows already scrolled. Example: mCurrentLine 3 with ItemSize 80 moves every
        // renderer up by 240 before the pool restarts at row 0.
        float shift = mCurrentLine * ItemSize;
        Renderers.ForEach(r =>
        {
            var p = r.transform.localPosition;
            r.transform.localPosition = new Vector3(p.x, p.y + shift, p.z);
        });
        mCurrentLine = 0;
        for (int i = 0; i < Renderers.Count; ++i)
        {
            var item = Renderers[i];
            item.gameObject.SetActive(i < _dataList.Count);
            if (i < _dataList.Count)
            {
                item.SetData(_dataList[i]);
            }
        }

        Draggable.ResetPosition();
    }

    public void Dispose()
    {
        Renderers.ForEach(r => r.Dispose());
        // The pool is null afterwards, so the other methods cannot be used until UpdateIRs
        // rebuilds it.
        Renderers = null;
    }

    public List<ItemRenderer> Items { get { return Renderers; } }

    public void UpdateIRs()
    {
        Renderers = new List<ItemRenderer>(GetComponentsInChildren<ItemRenderer>());
        // Orders renderers top to bottom, then left to right within a row. Rows are grouped when
        // their y values are within 0.1.
        Renderers.Sort((x, y) =>
        {
            var xPos = x.gameObject.transform.localPosition;
            var yPos = y.gameObject.transform.localPosition;
            if (Math.Abs(xPos.y - yPos.y) < 0.1)
            {
                return (xPos.x < yPos.x) ? -1 : 1;
            }
            else
            {
                return (xPos.y > yPos.y) ? -1 : 1;
            }
        });

        for (int i = 0; i < Renderers.Count; ++i)
        {
            // Renames each renderer with a two-digit index, giving ItemRenderer00, ItemRenderer01
            // and so on.
            Renderers[i].gameObject.name = "ItemRenderer" + i.ToString("D2");
        }
    }
}
