
/*
 * Holds an NPC dialog's integer screen offset and returns it as a vector with zero depth.
 */
using UnityEngine;

public class NPCDialogOptions
{
    public int OffsetX { get; private set; }
    public int OffsetY { get; private set; }

    public NPCDialogOptions(int offsetX, int offsetY)
    {
        OffsetX = offsetX;
        OffsetY = offsetY;
    }

    public Vector3 GetViewOffset()
    {
        return new Vector3(OffsetX, OffsetY);
    }
}
