/*
 * Keeps a row of TabMediator tabs and lays them out evenly across a bounds sprite. AddTab
 * registers a tab, Resize sizes and places them all (and runs at Start if tabs exist), and Clear
 * unhooks and destroys them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabGroupMediator : MonoBehaviour
{
    [SerializeField]
    private UISprite mBoundsProvider;
    [SerializeField]
    private RectOffset mBoundsGaps;
    [SerializeField]
    private int mTabSizeAdder;

    private List<TabMediator> mTabs = new List<TabMediator>();

    public TabMediator[] Tabs { get { return mTabs.ToArray(); } }

    public UIWidget BoundsProvider { get { return mBoundsProvider; } }

    public TabMediator AddTab(TabMediator _tab)
    {
        // Adds 1000 to the depth of the tab's widgets.
        NGUITools.AdjustDepth(_tab.gameObject, 1000);
        mTabs.Add(_tab);
        return _tab;
    }

    public void Resize()
    {
        if (mTabs.Count == 0)
        {
            throw new System.Exception("Add a TabMediator first.");
        }

        int amount = mTabs.Count;
        Bounds bounds = mBoundsProvider.CalculateBounds();
        float w = bounds.size.x - mBoundsGaps.left - mBoundsGaps.right;
        float h = bounds.size.y - mBoundsGaps.bottom;

        // Example: bounds 400 wide with gaps of 10 and 10 and four tabs give 95 per slot. Tab i is
        // centred at the left edge plus i*95+47.5, raised by half the height left over after the
        // tab.
        float width = w / amount;

        Vector3 center = bounds.center - new Vector3(bounds.size.x / 2 - mBoundsGaps.left, 0);

        // A lone tab is hidden and not laid out.
        if (mTabs.Count == 1)
        {
            NGUITools.SetActive(mTabs[0].gameObject, false);
            return;
        }

        for (int i = 0; i < mTabs.Count; i++)
        {
            TabMediator tab = mTabs[i];
            // mTabSizeAdder widens only the visuals; the BoxCollider, added by TabMediator.Resize,
            // keeps the plain slot width.
            tab.Resize((int)width + mTabSizeAdder);
            tab.gameObject.transform.localPosition = center + new Vector3(i * width + width / 2, (h - tab.GetSize().y) / 2);

            var bc = tab.GetComponent<BoxCollider>();
            bc.size = new Vector3(width, bc.size.y);
        }

    }

    public void Clear()
    {
        foreach (TabMediator a in mTabs)
        {
            a.Uninit();
            NGUITools.Destroy(a.gameObject);
        }
        mTabs.Clear();
    }

    public TabMediator GetTab(string _name)
    {
        return mTabs.Find((TabMediator obj) => { return obj.TabId == _name; });
    }

    private void Start()
    {
        if (mTabs.Count > 0)
            Resize();
    }
}
