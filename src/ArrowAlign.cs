/// <summary>
/// Vertical arrow placement of top, middle or bottom, with Top as the zero default.
/// </summary>
public enum ArrowAlign
{
    Top = 0,
    Middle = 1,
    Bot = 2
}
