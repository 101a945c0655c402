/*
 * Holds a texture and its tiling factor as Unity-serialized component fields.
 */
using UnityEngine;

public class IslandTexture : MonoBehaviour
{
    public Texture2D mTexture;
    public float mTile = 1f;
}
