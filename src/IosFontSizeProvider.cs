/*
 * Scales font sizes by a factor fixed at construction: 2 on iPad models, matched
 * case-insensitively, and otherwise GuiManager's YRate.
 */
using System;
using UnityEngine;

public class IosFontSizeProvider : IFontSizeProvider
{
    private readonly float _sizeModifier;

    public IosFontSizeProvider()
    {
        _sizeModifier = SystemInfo.deviceModel.IndexOf("iPad", StringComparison.OrdinalIgnoreCase) > -1
            ? 2
            : GuiManager.I.YRate;
    }

    public int GetActualFontSize(string fontName, int defaultSize)
    {
        return (int)Mathf.Round(defaultSize * _sizeModifier);
    }
}
