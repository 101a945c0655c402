/*
 * Draws a debug button that asks UWPWrapper to unload unused assets.
 */
using UnityEngine;
using UWP;

public class MemoryCleaner : MonoBehaviour
{
    public void OnGUI()
    {
        if (GUI.Button(new Rect(0, 300, 300, 200), "Unload Res"))
        {
            UWPWrapper.UnloadUnusedAssets(this);    
        }
    }
}
