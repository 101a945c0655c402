/// <summary>
/// What a step waits for: view created or closed, custom, next frame.
/// </summary>
public enum StepCondition
{
    ViewCreated,
    ViewClosed,
    Custom,
    NextFrame
}
