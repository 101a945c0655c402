/*
 * Lazily creates and shares one FontsCache and one StylePool. Also gives screen sizes that ignore
 * orientation: Width is the longer side and Height is the shorter one.
 */
using UnityEngine;

public static class GuiSystem
{
    private static FontsCache mFontsCache;
    public static FontsCache FontsCache
    {
        get { return mFontsCache ?? (mFontsCache = new FontsCache()); }
    }

    private static StylePool mStylePool;
    public static StylePool Styles
    {
        get { return mStylePool ?? (mStylePool = new StylePool()); }
    }

    /// <summary>
    ///  Возвращает ширину
    /// </summary>
    public static int Width
    {
        // On a 1080 by 1920 portrait screen, Width is 1920 and Height is 1080.
        get { return Screen.width > Screen.height ? Screen.width : Screen.height;}
    }

    /// <summary>
    /// Возвращает высоту
    /// </summary>
    public static int Height
    {
        get { return Screen.width > Screen.height ? Screen.height : Screen.width; }
    }
 
}
