/// <summary>
/// Four base kinds with consecutive values; FIRE is zero and the default.
/// </summary>
public enum BaseType
{
    FIRE = 0,
    EARTH = 1,
    TREE = 2,
    AIR = 3
}
