/*
 * Serializable marks this animation-state enum for serialization; IDLE is zero and so the default.
 */
using System;

[Serializable]
public enum AnimationType
{
    IDLE = 0,
    WALK = 1,
    FLY = 2,
    SWIM = 3,
    JOY = 4
}
