/// <summary>
/// Guild search filter; Any is zero and None sits last at three.
/// </summary>
public enum FindGuildType
{
    Any = 0,
    Open = 1,
    ByRequest = 2,
    None = 3
}
