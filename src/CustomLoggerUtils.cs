/*
 * Helper for placing one rectangle relative to another.
 */
using UnityEngine;

public class CustomLoggerUtils
{
    /// <summary>
    /// Offsets b by a's position and keeps b's size: for example, a at (10, 20) and b at (5, 5)
    /// with size 30×40 give (15, 25) with size 30×40.
    /// </summary>
    public static Rect SumRect(Rect a, Rect b)
    {
        return new Rect()
        {
            x = a.x + b.x,
            y = a.y + b.y,
            width = b.width,
            height = b.height
        };
    }
}
