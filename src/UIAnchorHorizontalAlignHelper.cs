/*
 * Runs in the editor too: ticking realignNow calls Realign once, which shifts the UIAnchor left by
 * half the widgets' width; for example, a width of 200 gives -100.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(UIAnchor))]
public class UIAnchorHorizontalAlignHelper : MonoBehaviour
{
    public bool realignNow = false;

    void Update()
    {
        if (realignNow)
        {
            realignNow = false;
            Realign();
        }
    }

    public void Realign()
    {
        Bounds boundsN = NGUIMath.CalculateRelativeWidgetBounds(transform);
        var anchor = GetComponent<UIAnchor>();
        anchor.pixelOffset.x = -boundsN.size.x / 2;
    }
}
