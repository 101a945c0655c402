using System;

/// <summary>
/// Kind of GUI object, which decides how a view is placed and layered.
/// </summary>
public enum ViewType
{
    Screen,
    Dialog,
    DropDownDialog,
    ChildComponent,
    Effect,
    SceneObject,
    Scenario,
    [Obsolete("Need understanding of view type")]
    Unknown
}

/// <summary>
/// AddFront stacks on top, CloseOthers replaces what is open, Queued waits its turn.
/// </summary>
public enum ShowMethod
{
    AddFront,
    CloseOthers,
    Queued
}
