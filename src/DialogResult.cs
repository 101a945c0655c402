/// <summary>
/// Dialog outcome; None is zero, so an unset result is None rather than Closed.
/// </summary>
public enum DialogResult
{
    None = 0,
    Back = 1,
    Closed = 2,
    Selected = 3
}
