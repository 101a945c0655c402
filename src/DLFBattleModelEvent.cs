/*
 * Carries a battle model and whether the event is an action or the battle's end, both fixed at
 * construction.
 */
using System;
using UnityEngine;



public class DLFBattleModelEvent
{
    public enum Type { ACTION = 0, BATTLE_END };

    public DLFBattleModelEvent(DLFBattleModel _source, Type _type)
    {
        Model = _source;
        ValueType = _type;
    }

    public DLFBattleModel Model { get; private set; }

    public Type ValueType { get; private set; }
}
