/*
 * One-shot component that, on its first Update, enables the background stretch when the label
 * width minus the horizontal border padding reaches or exceeds the background sprite width, then
 * destroys itself.
 */
using UnityEngine;

class ButtonWidthFixer : MonoBehaviour
{
    [SerializeField]
    private UILabel mLabel;
    [SerializeField]
    private UIStretch mBackgroundStretch;

    public void Update()
    {
        var borderPadding = mBackgroundStretch.borderPadding.x;
        var backgroundWidth = mBackgroundStretch.GetComponent<UISprite>().width;
        var labelWidth = mLabel.width - borderPadding;

        if (backgroundWidth <= labelWidth)
        {
            mBackgroundStretch.enabled = true;
        }

        // Removing the component right after the first check means later label changes are never
        // re-evaluated.
        Destroy(this);
    }
}
