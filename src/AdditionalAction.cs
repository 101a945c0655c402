/// <summary>
/// Optional extra action; NONE is zero, so a default value means no extra action.
/// </summary>
public enum AdditionalAction
{
    NONE = 0,
    ROTATE = 1
}
