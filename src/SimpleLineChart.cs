/*
 * Draws an on-screen line chart of sampled memory use, with a snapshot button and a label showing
 * the newest value and frame rate. Init enables the component, unless the profile type is None,
 * and starts a timer whose callback feeds the used heap size in megabytes to AddValue. AddValue
 * keeps a sliding window of samples and its min and max, which Draw uses to scale points inside a
 * rect that Recalc rebuilds only when the screen size changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SimpleLineChart : ServiceBaseMonoBehaviour, IMemoryDebugInfo
{
    [SerializeField]
    private UnityEngine.Vector2 Size, Offset, Dock;
    [SerializeField]
    private int MaxPoints;

    private UnityEngine.Rect mRect;
    [SerializeField]
    private Material Material;
    [SerializeField]
    private GUIStyle TextStyle;

    private List<float> mPoints = new List<float>();
    private float mMinValue, mMaxValue;
    private int mCachedWidth, mCachedHeight;
    private float mBottomPos, mPosDiff;

    private void Awake()
    {
        // Starts disabled so OnGUI does not run until Init turns the component on.
        enabled = false;
    }

    private void Start()
    {
        Recalc();
    }

    /// <summary>
    /// Converts GUI pixels (y down from the top) into 0..1 viewport coordinates with y up; on a
    /// 1000x500 screen, (250, 100) becomes (0.25, 0.8).
    /// </summary>
    private Vector2 ToViewport(Vector2 value)
    {
        return new Vector2(value.x / Screen.width, (Screen.height - value.y) / Screen.height);
    }

    private void Recalc()
    {
        // Both caches start at 0, so the first call builds the rect and later calls rebuild it
        // only after a resize.
        if (mCachedWidth == Screen.width && mCachedHeight == Screen.height)
            return;

        var rSize = Size * GuiManager.I.YRate;
        var offset = Offset * GuiManager.I.YRate;
        var dockPos = new Vector2(Dock.x * Screen.width, Dock.y * Screen.height);
        var pos = dockPos + offset;
        mRect = new Rect(pos.x, pos.y, rSize.x, rSize.y);
        // The plot keeps a 20% margin at top and bottom: with y 100 and height 50, mBottomPos is
        // 140 and mPosDiff is 140 - 110 = 30.
        mBottomPos = mRect.yMax - mRect.height * 0.2f;
        mPosDiff = mBottomPos - (mRect.y + mRect.height * 0.2f);
        mCachedWidth = Screen.width;
        mCachedHeight = Screen.height;
    }

    private void OnGUI()
    {
        Recalc();

        GUI.Box(mRect, GUIContent.none);
        Draw();

        // The button covers the whole chart, so a click anywhere on it takes the snapshot kind
        // that ProfileType selects.
        if (GUI.Button(mRect, "Take Snapshot"))
        {
            var type = this.Use<IConfig>().ProfileType;
            switch (type)
            {
                case Garsatia.Core.Config.MemoryProfileType.None:
                    break;
                case Garsatia.Core.Config.MemoryProfileType.Short:
                    this.Use<IMemoryProfiler>().TakeSnapshot();
                    break;
                case Garsatia.Core.Config.MemoryProfileType.Full:
                    this.Use<IMemoryProfiler>().FullSnap();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        if (mPoints.Count > 0)
            GUI.Label(mRect, String.Format("{0:N2} Mb, {1:N2} fps", mPoints[mPoints.Count - 1], HUDFPS.Fps), TextStyle);
    }

    private void Draw()
    {
        GL.PushMatrix();
        Material.SetPass(0);
        // LoadOrtho sets a 0..1 projection, which is why every vertex goes through ToViewport.
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        Vector2? prevVector = null;

        float x = mRect.x;
        // Spacing lets MaxPoints samples span the full width; Max(1, ...) avoids dividing by zero
        // when MaxPoints is 0 or 1.
        float partWidth = mRect.width / Mathf.Max(1, MaxPoints - 1);
        for (int i = 0; i < mPoints.Count; i++)
        {
            var value = mPoints[i];
            var interval = (mMaxValue - mMinValue);
            // The maximum lands at mBottomPos - mPosDiff and the minimum at mBottomPos (110 and
            // 140 above); a flat series is drawn along the bottom.
            var y = interval <= 0 ? mBottomPos : (mBottomPos + mPosDiff * ((mMaxValue - value) / interval) - mPosDiff);
            // GL.LINES takes vertices in pairs, so from the third point on the previous point is
            // emitted again to start each segment where the last ended.
            if (prevVector != null)
                GL.Vertex((Vector3)prevVector);
            var vector = ToViewport(new Vector2(x, y));
            GL.Vertex(vector);
            x += partWidth;
            // Leaving prevVector null after point 0 lets points 0 and 1 form the first pair
            // without a duplicate.
            if (i != 0)
                prevVector = vector;
        }

        GL.End();
        GL.PopMatrix();
    }

    public void AddValue(float value)
    {
        // A MaxPoints of 0 or less leaves the window unbounded.
        if (mPoints.Count >= MaxPoints && MaxPoints > 0)
            mPoints.RemoveAt(0);
        mPoints.Add(value);
        mMinValue = mPoints.Min();
        mMaxValue = mPoints.Max();
    }

    public void Init()
    {
        // Returning when already enabled keeps repeated calls from creating extra timers.
        if (enabled || this.Use<IConfig>().ProfileType == Garsatia.Core.Config.MemoryProfileType.None)
            return;

        enabled = true;
        var timer = Timer.Create<DummyTimer>();
        timer.OnTimeIsUp += (t) => { AddValue(ToolHelper.GetUsedMemoryMb(this.Use<IResourcesUsageUtility>().GetHeapAllocatedSize())); };
        timer.SetTime(3, 0);
    }
}
