/*
 * Reparents a GameObject, copies the parent's layer, resets local scale and position, and returns
 * it for chaining.
 */
using UnityEngine;

public static class ExtendedGameObject
{
    public static GameObject Init(this GameObject go, GameObject parent)
    {
        go.transform.SetParent(parent.transform);
        go.layer = parent.layer;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go;
    }
}
