using UnityEngine;
using Guilds.Models;

/// <summary>
/// Stores battle or league requests in the Enqueued flags.
/// </summary>
public interface IStartBattleProxy : IServiceBase
{
    bool LeagueZoomMode { get; }
    bool LeagueEnqueued { get; }
    bool BattleEnqueued { get; }

    Texture PlayerAvatar { get; }
    Texture EnemyAvatar { get; }
    string EnemyName { get; }
    UserId EnemyLeagueId { get; }
    string BattleType { get; }

    /// <summary>
    /// Запрос на очередь для расчета боев
    /// </summary>
    /// <param name="battleType">Название боя</param>
    /// <param name="leagueZoomMode">Использовать ли 3d (true) или 2d (false)</param>
    void EnqueueBattle(string battleType, UserId enemyLeagueId, string enemyName, 
        Texture enemyAvatar, Texture playerAvatar, bool leagueZoomMode);

    /// <summary>
    /// Sets LeagueEnqueued. ClearShowLeague undoes it.
    /// </summary>
    void EnqueueShowLeague();

    /// <summary>
    /// Вызывается по окончании загрузки сцены боя
    /// </summary>
    void BattleSceneLoaded();

    /// <summary>
    /// Clears LeagueZoomMode, which EnqueueBattle sets.
    /// </summary>
    void ClearZoomMode();

    void ClearShowLeague();
}
