/*
 * Centers a panel's children inside its clip region when the content is smaller than the region.
 * LateUpdate calls UpdateElements each frame until Updated is set. UpdateElements measures the
 * children's extent along the grid's axis, or along both axes when there is no UIGrid. It then
 * shifts the scroll view by half of the spare space. Setting Updated back to false from outside
 * makes it measure and recenter on the next frame.
 */
using UnityEngine;

public class DragPanelCenter : MonoBehaviour {
    #region Private members

    private UIScrollView mDragPanel;
    private UIPanel mPanel;
    private UIGrid mGrid;

    #endregion

    #region Public members

    public bool Updated {
        get;
        set;
    }

    #endregion

    #region Private methods

    // Use this for initialization
    private void Start() {
        mPanel = GetComponent<UIPanel>();
        mDragPanel = GetComponent<UIScrollView>();
        mGrid = GetComponent<UIGrid>();
    }

    #endregion

    /// <summary>
    /// The caller passes child 0 as the seed and the loop starts at index 1. The extent runs from
    /// the smallest x to the largest x, plus the width of the widget at the largest x. For example,
    /// children at x 0, 100 and 200 with width 80 give 280.
    /// </summary>
    private float CalcX(Transform curretnT) {
        Transform support = curretnT;
        float lowX = curretnT.localPosition.x;
        float highX = lowX;
        int childCount = transform.childCount;
        for (int i = 1; i < childCount; i++) {
            curretnT = transform.GetChild(i);

            if (lowX > curretnT.localPosition.x) {
                lowX = curretnT.localPosition.x;
            }
            if (highX < curretnT.localPosition.x) {
                highX = curretnT.localPosition.x;
                support = curretnT;
            }

        }
        // The child at the largest position must carry a UIWidget.
        highX += support.GetComponent<UIWidget>().width;
        return highX - lowX;
    }

    private float CalcY(Transform curretnT) {
        Transform support = curretnT;
        float lowY = curretnT.localPosition.y;
        float highY = lowY;
        int childCount = transform.childCount;
        for (int i = 1; i < childCount; i++) {
            curretnT = transform.GetChild(i);

            if (lowY > curretnT.localPosition.y) {
                lowY = curretnT.localPosition.y;
            }
            if (highY < curretnT.localPosition.y) {
                highY = curretnT.localPosition.y;
                support = curretnT;
            }

        }
        highY += support.GetComponent<UIWidget>().height;
        return highY - lowY;
    }

    private void LateUpdate() {
        if (Updated) {
            return;
        }
        UpdateElements();
    }

    public void UpdateElements() {
        // Updated stays false here, so the measurement is retried every frame until a child
        // exists.
        if (transform.childCount == 0)
            return;

        Transform curretnT = transform.GetChild(0);

        float distanceToMoveX = 0;
        float distanceToMoveY = 0;

        // Dragging stays enabled unless the content turns out to fit and gets centered below.
        mDragPanel.disableDragIfFits = false;

        if (mGrid == null || mGrid.arrangement == UIGrid.Arrangement.Horizontal) {
            distanceToMoveX = CalcX(curretnT);
            // finalClipRegion.z is the clip width. With the 280 example and a width of 400, the
            // shift is (400 - 280) / 2 = 60. Content as wide as the clip or wider gives 0.
            distanceToMoveX = distanceToMoveX < mPanel.finalClipRegion.z
                ? (mPanel.finalClipRegion.z - distanceToMoveX)/2
                : 0;
            Updated = true;
        }

        if (mGrid == null || mGrid.arrangement == UIGrid.Arrangement.Vertical) {
            distanceToMoveY = CalcY(curretnT);
            distanceToMoveY = distanceToMoveY < mPanel.finalClipRegion.w
                ? (mPanel.finalClipRegion.w - distanceToMoveY)/2
                : 0;
            Updated = true;
        }

        // When neither axis has spare room, nothing moves and drag stays enabled.
        if (distanceToMoveX == 0 && distanceToMoveY == 0) {
            return;
        }

        mDragPanel.disableDragIfFits = true;
        mDragPanel.MoveRelative(new Vector3(distanceToMoveX, distanceToMoveY));
    }
}
