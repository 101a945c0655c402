/// <summary>
/// Both is its own value, two. It is not Web|Devices, which equals 1.
/// </summary>
public enum HintPlatform
{
    Web = 0,
    Devices = 1,
    Both = 2,
    System = 3 // HintManager never binds these
}
