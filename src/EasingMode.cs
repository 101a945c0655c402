/// <summary>
/// Easing curve choice; Linear is zero, so an unset mode is Linear.
/// </summary>
public enum EasingMode
{
    Linear = 0,
    EaseIn = 1,
    EaseOut = 2,
    EaseInOut = 3
}
