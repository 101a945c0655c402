/// <summary>
/// Describes one language and checks whether a character lies in any of its InputRanges, which must
/// be set before the check.
/// </summary>
public class LanguageInfo
{
    public string Culture;
    public UnicodeRange[] InputRanges;
    public string Name;
    public string Native;
    public string Shortcut;

    public bool IsCharInputAllowed(char c)
    {
        foreach (var range in InputRanges)
        {
            if (range.IsCharInRange(c))
                return true;
        }
        return false;
    }
}
