using UnityEngine;

/// <summary>
/// WP font size provider. that return font size, according WP, PC screen metrics.
/// </summary>
public class WpFontSizeProvider : IFontSizeProvider
{
    #region Fields
    private readonly float mSizeModifier = 1;
    #endregion

    public WpFontSizeProvider()
    {
        // The scale factor is read once at construction, so later screen changes do not affect it.
        mSizeModifier = GuiManager.I.YRate;
    }
    #region IFontSizeProvider implementation
    public int GetActualFontSize(string _fontName, int _defaultSize)
    {
        // Rounds to the nearest integer: 15 at a rate of 1.5 gives 23 (22.5 rounded).
        return (int)Mathf.Round(_defaultSize * mSizeModifier);
    }
    #endregion
}
