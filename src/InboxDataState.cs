/*
 * Row kinds in the inbox list; Count comes last and equals the number of kinds before it.
 */
using UnityEngine;

public enum InboxDataState
{
    Header,
    Button,
    NewPlayer,
    Invite,
    Gift,
    Wish,
    Count
}
