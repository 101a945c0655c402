/// <summary>
/// Element flags as the skill definitions hold them (see ElementType); NONE is a skill of no
/// element.
/// </summary>
public static class DragonElement
{
    public const int NONE = 0;
}
