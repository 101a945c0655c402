/// <summary>
/// Values run downward from OK at six to ERROR at zero, and no member has value one, so a default
/// value is ERROR.
/// </summary>
public enum EvolutionTempleStatus
{
    OK = 6,
    NEED_CLICK_TEMPLE = 5,
    NEED_UPGRRADE_TEMPLE = 4,
    NEED_FINISH_UPGRADE = 3,
    NEED_FINISH_PROCESS = 2,
    ERROR = 0
}
