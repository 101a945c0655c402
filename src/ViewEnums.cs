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
/// AddFront (or Immediately) stacks on top, CloseOthers replaces what is open, Queued waits its
/// turn, QueuedWithPriority waits ahead of the other waiting dialogs.
/// </summary>
public enum ShowMethod
{
    AddFront,
    CloseOthers,
    Queued,
    QueuedWithPriority,
    Immediately
}
