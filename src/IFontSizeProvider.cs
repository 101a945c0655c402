/// <summary>
/// Maps a font name and its default size to the size actually used.
/// </summary>
public interface IFontSizeProvider
{
	int GetActualFontSize(string _fontName, int _defaultSize);
}
