/*
 * Reward kinds, each bound by a JsonValue attribute to its JSON string; for example EXPERIENCE
 * maps to xp and GAME_BALANCE to game_balance.
 */
using UnityEngine;
using Newtonsoft.Json;

public enum RewardType
{
    [JsonValue("xp")]EXPERIENCE,
    [JsonValue("game_balance")]GAME_BALANCE,
    [JsonValue("real_balance")]REAL_BALANCE,
    [JsonValue("food")]FOOD,
    [JsonValue("item")]ITEM,
    [JsonValue("essence")]ESSENCE,
    [JsonValue("energy")]ENERGY,
    [JsonValue("battle_points")]BATTLE_POINTS,
    [JsonValue("material")]MATERIAL,
}
