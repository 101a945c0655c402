/*
 * Fits a two-part scroll graphic to its parent UIWidget and shows the first CheckedItems of the
 * layout's item sprites. The top sprite grows by STEP per size unit, up to what fits the parent,
 * and the bottom sprite fills the rest. It runs in edit mode too. Awake and Reset call Initiate,
 * which pins the sprites to the parent's edges and rebuilds the item list.
 */
using UnityEngine;
using System.Runtime.CompilerServices;


[ExecuteInEditMode]
[RequireComponent(typeof(UIWidget))]
public class GnawedScroll : MonoBehaviour
{
    // must be changed in scroll prefab too
    const int TOP_MIN_SIZE = 47;
    const int BOT_MIN_SIZE = 54;
    const int OFFSET = 25;
    const int STEP = 32;

    // must be set in scroll prefab
    [SerializeField]
    UISprite mTopSprite;

    [SerializeField]
    UISprite mBottomSprite;

    [SerializeField]
    Layout mItemsLayout;

    [SerializeField]
    UIWidget mParent;

    UISprite[] mItems;

    int mSize;
    int mCheckedItems;
    int mMaxSize;

    void Awake()
    {
        Initiate();
    }

    void Reset()
    {
        Initiate();
    }

    public int Size
    {
        get { return mSize; }
        set { SetSize(value); }
    }

    public int MaxItems
    {
        get { return mItemsLayout.Count; }
    }

    /// <summary>
    /// Negative sizes are ignored, as are calls made before a parent exists. For example, with Size
    /// 2 and a parent height of 400, the top is 72 + 64 = 136 and the bottom is 265, overlapping by
    /// one pixel.
    /// </summary>
    void SetSize(int _size)
    {
        if (_size < 0)
            return;

        if (mParent == null)
            return;

        mSize = CheckMaxSize(_size);

        if (mSize != 0)
        {
            mTopSprite.height = 72 + mSize * STEP;
            mBottomSprite.height = mParent.height - mTopSprite.height + 1; // overlay
        }
        else
        {
            // At size 0 the top sprite keeps its current height.
            mBottomSprite.height = mParent.height - TOP_MIN_SIZE;
        }

        mTopSprite.width = mParent.width;
        mBottomSprite.width = mParent.width;
    }

    int CheckMaxSize(int _size)
    {
        int maxSize = GetMaxSize();
        return _size < maxSize ? _size : maxSize;
    }

    public int GetMaxSize()
    {
        // Integer division rounds down. For example, a parent height of 400 gives (400 - 54 - 47 -
        // 25) / 32 = 274 / 32 = 8.
        return (mParent.height - BOT_MIN_SIZE - TOP_MIN_SIZE - OFFSET) / STEP;
    }

    void SetCheckedItemsCount(int _count)
    {
        // The count is stored even when it is larger than the number of items. Items at index
        // _count and above are hidden.
        mCheckedItems = _count;

        // application of mItems array handles the case
        // when CheckedItems value
        // is set before mItems is initiated
        if (mItems == null)
            return;

        for (int i = 0; i < mItems.Length; i++)
        {
            UISprite us = mItems[i];

            us.gameObject.SetActive(i < _count);
        }
    }

    public int CheckedItems
    {
        get { return mCheckedItems; }
        set { SetCheckedItemsCount(value); }
    }

    public void UpdateSize()
    {
        Vector3 localPosition = mBottomSprite.transform.localPosition;
        // Integer halving puts the bottom sprite on the parent's lower edge and the top sprite on
        // its upper edge.
        localPosition.y = -mParent.height / 2;
        mBottomSprite.transform.localPosition = localPosition;

        localPosition = mTopSprite.transform.localPosition;
        localPosition.y = mParent.height / 2;
        mTopSprite.transform.localPosition = localPosition;

        SetSize(mSize);
    }

    void Initiate()
    {
        mParent = GetComponent<UIWidget>();

        // crutch to start update checked (or moved) items positions
        UpdateSize();
        ForceUpdate();
    }

    /// <summary>
    /// Rebuilds mItems from the layout on every call, so items added to the layout are picked up.
    /// It then reapplies the stored size and checked count.
    /// </summary>
    public void ForceUpdate()
    {
        // sort layout elements if any sheet is used
        if (!mItemsLayout.sorted)
        {
            mItemsLayout.sorted = true;
            mItemsLayout.ResetElements();
        }

        mItems = new UISprite[mItemsLayout.Count];
        for (int i = 0; i < mItemsLayout.Count; i++)
        {
            mItems[i] = mItemsLayout[i].GetComponent<UISprite>();
        }

        SetSize(mSize);
        SetCheckedItemsCount(mCheckedItems);
    }
}
