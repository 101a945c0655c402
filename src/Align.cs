/// <summary>
/// Alignment choices; Begin is zero and so the default, with None and Auto after End.
/// </summary>
public enum Align
{
    Begin = 0,
    Center = 1,
    End = 2,
    None = 3,
    Auto = 4
}
