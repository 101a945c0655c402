/// <summary>
/// Popup anchor; the bottom row is zero to two and the top row three to five, each left to right.
/// </summary>
public enum GameCirclePopupLocation
{
    BOTTOM_LEFT = 0,
    BOTTOM_CENTER = 1,
    BOTTOM_RIGHT = 2,
    TOP_LEFT = 3,
    TOP_CENTER = 4,
    TOP_RIGHT = 5
}
