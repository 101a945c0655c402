using UnityEngine;

/// <summary>
/// Определяет тип боя.
/// </summary>
public class DLFBattleType
{
    /// <summary>
    /// Кастомный бой - аналог ручного Shooting.
    /// </summary>
    public const string BATTLE_CUSTOM				= "custom_battle";

    /// <summary>
    /// Простой турнирный бой, где можно использовать все способности и скиллы.
    /// </summary>
    public const string BATTLE_TOURNAMENT_SIMPLE	= "tournament_battle_simple";

    /// <summary>
    /// Форсный турнирный бой, где использование способностей и скиллов недопустимо.
    /// </summary>
    public const string BATTLE_TOURNAMENT_FORCED	= "tournament_battle_forced";
}
