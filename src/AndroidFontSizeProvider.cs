/*
 * Scales each default font size by the GUI vertical rate read once at construction, rounding to
 * the nearest integer; for example, 20 at rate 1.5 gives 30.
 */
using UnityEngine;

public class AndroidFontSizeProvider : IFontSizeProvider
{
	private readonly float mSizeModifier = 1f;

	public AndroidFontSizeProvider()
	{
		mSizeModifier = GuiManager.I.YRate;
	}

	public int GetActualFontSize(string _fontName, int _defaultSize)
	{
		return (int)Mathf.Round(_defaultSize * mSizeModifier);
	}
}
