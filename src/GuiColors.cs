using UnityEngine;

/// <summary>
/// Color list using in UI
/// </summary>
public static class GuiColors
{
    #region Static fields
    /// <summary>
    /// Components are on Unity's 0..1 scale, not 0..255.
    /// </summary>
    public static Color RED_LABEL = new Color(0.91764706f, 0.12156863f, 0f);
    public static Color GREEN_LABEL = new Color(0.22352941f, 0.6431373f, 0f);
    #endregion
}
