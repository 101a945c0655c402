/*
 * Declares a property-name handler delegate and the kinds of player event, one per player value.
 */
using UnityEngine;


public delegate void PropertyEventHandler(string propertyName);

public enum PlayerEventType
{
    LEVEL,
    EXPERIENCE,
    FOOD,
    GAME_BALANCE,
    REAL_BALANCE,
    ESSENCES,
    BATTLE,

    ENERGY,
    MAX_ENERGY
}
