/// <summary>
/// Battle scene start events; NONE is zero, and the three tournament window entries differ by tab.
/// </summary>
public enum EventOnBattleSceneStart
{
    NONE = 0,
    OPEN_LEAGUE = 1,
    OPEN_TOURNAMENT_WINDOW_MAIN_TAB = 2,
    OPEN_TOURNAMENT_WINDOW_ENEMY_TAB = 3,
    OPEN_TOURNAMENT_WINDOW_TOP_USERS_TAB = 4
}
