/*
 * Tweens the position while moving the sibling UIPanel's clip centre opposite to the transform,
 * which keeps the clipped area fixed. Without a panel, nothing tweens.
 */
using UnityEngine;

public class TweenPositionClipping : TweenPosition
{
    UIPanel mPanel;

    void Awake()
    {
        mPanel = gameObject.GetComponent<UIPanel>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (!mPanel) return;

        base.OnUpdate(factor, isFinished);

        var pos = cachedTransform.localPosition;
        var clip = mPanel.finalClipRegion;
        clip.x = -pos.x;
        clip.y = -pos.y;
        mPanel.baseClipRegion = clip;
    }
}
