/// <summary>
/// A UIStretch that its dialog switches on only while there is content to stretch to.
/// </summary>
public class UILimitedStretch : UIStretch
{
}
