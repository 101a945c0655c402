/*
 * Shows a progress fraction by sliding a UIPanel's clip region horizontally, so only the filled
 * share stays visible.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ClippedProgressbar : AProgressBar {

	[SerializeField] public UIPanel ProgressPanel;
    [SerializeField][Range(0f, 1f)]
    private float mProgress;
    
    public override float Progress
    {
        get { return mProgress; }
        set
        {				
            // Clamps input into 0..1.
            if (value > 1)
            { 
                value = 1f;
            }
            if (value < 0)
            {
                value = 0f;
            }

            mProgress = value;

            float maxWidth = ProgressPanel.finalClipRegion.z; // Max width "Down left"
            // Offset is the unfilled share, e.g. width 200 at 0.25 gives 50 - 200 = -150; at 1 it
            // is 0.
            float optDown = mProgress*maxWidth - maxWidth; // Relative Down left pos to mProgress
            // Only x changes; y, width and height are copied from the current final clip region.
            ProgressPanel.baseClipRegion = new Vector4(optDown, ProgressPanel.finalClipRegion.y, ProgressPanel.finalClipRegion.z, ProgressPanel.finalClipRegion.w);
		}
    }
}
