/*
 * Sets the drag selection offset to the view's center minus its target model position.
 */
using UnityEngine;

public class WebMapObjectDragger : MapObjectDragger
{
    public WebMapObjectDragger()
    {
    }

    public override void UpdateSelectionOffset()
    {
        _selectionOffset = _draggingView.CalcViewCenter() - _draggingView.TargetModelPosition;
    }
}
