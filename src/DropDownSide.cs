/// <summary>
/// Drop-down opening side, left, right or Auto, with Left as the default.
/// </summary>
public enum DropDownSide
{
    Left = 0,
    Right = 1,
    Auto = 2
}
