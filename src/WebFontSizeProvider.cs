/// <summary>
/// Web Font Size Providers. Use this provider for initializing TextManager for replacing text in your game's labels.
/// </summary>
public class WebFontSizeProvider : IFontSizeProvider
{
    #region IFontSizeProvider implementation
    /// <summary>
    /// Returns the designer's size unchanged, with no screen scaling.
    /// </summary>
    public int GetActualFontSize(string _fontName, int _defaultSize)
    {
        return _defaultSize;
    }

    #endregion
}
