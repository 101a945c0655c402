/// <summary>
/// User set, global or friends, and user filter: EXP, TOKENS or Guild.
/// </summary>
public enum UserSet
{
    GLOBAL,
    FRIENDS
}

public enum UserFilter
{
    EXP,
    TOKENS,
    Guild
}
