/*
 * Dialog enums for tip side and row state, and a row struct pairing a quest definition with its
 * description and state.
 */
using UnityEngine;

using Newtonsoft.Json;




public enum DialogTipStyle
{
    Left,
    Right
}

public enum DialogRowState
{
    NonActive,
    Active,
    Hidden
}

public struct DialogRowData
{
    public QuestDefinition Definition;
    public string           Description;

    public DialogRowState   State;
}
