/// <summary>
/// Cursor shapes used by ICursorManager.SetCursor and CurrentCursor; Default is zero.
/// </summary>
public enum Cursors
{
    Default = 0,
    Coin = 1,
    Dig = 2,
    Eat = 3,
    Egg = 4,
    Move = 5,
    Selection = 6,
    Shovel = 7,
    Turn = 8,
    Watch = 9
}
