/*
 * Declares IdType, with fixed numeric codes where NONE is 99, and IdentifierType, numbered from
 * zero.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using Object = System.Object;

public enum IdType
{
    GAME_CENTER = 1,
    DEVICE_ID = 2,
    FACEBOOK = 3,
    DRAGONS_WORLD = 4,
    NONE = 99
}

public enum IdentifierType
{
    Odin,
    OUDID,
    AdvertisingId,
    Mac
}
