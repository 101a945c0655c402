/*
 * Tool button flags combined by OR, NONE being zero, plus place-dialog result and transfer kinds.
 */
using System;

[Flags]
public enum ToolButton
{
    NONE = 0,
    CONFIRM = 1,
    CANCEL = 2,
    ROTATE = 4,
    TO_ARCHIPELAGO = 8
}

public enum PlaceDialogResult
{
    None,
    Confirm,
    Cancel,
    MoveToOtherArcipelago
}

public enum TransferType
{
    None,
    Dragon,
    MapItem
}
