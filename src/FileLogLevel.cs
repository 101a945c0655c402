/// <summary>
/// Log file detail levels; None is two, so a default value is Usual, not None.
/// </summary>
public enum FileLogLevel
{
    Usual = 0,
    Extended = 1,
    None = 2
}
