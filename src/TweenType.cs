/// <summary>
/// Tween kinds: Lerp, the zero value, or Bounce.
/// </summary>
public enum TweenType
{
    Lerp,
    Bounce
}
