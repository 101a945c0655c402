/*
 * Each LateUpdate, sets the render queue of every Renderer's material under objectWithMaterial to
 * the queue of objectWithQueue's widget draw call plus delta. With the default -1, those meshes
 * draw just before that widget. Start sets the queue to 0 until a draw call exists.
 */
using UnityEngine;

public class NGUIRenderQueueSynch : MonoBehaviour
{
    public GameObject objectWithMaterial;
    public GameObject objectWithQueue;
    public int delta = -1;

    void Start()
    {
        SetDepth(0);
    }

    void LateUpdate()
    {
        UIWidget widget = objectWithQueue.GetComponent<UIWidget>();

        if (widget != null && widget.drawCall != null)
        {
            SetDepth(widget.drawCall.renderQueue + delta);
        }
    }

    void SetDepth(int renderDepth)
    {
        Renderer[] all = objectWithMaterial.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in all)
        {
            r.material.renderQueue = renderDepth;
        }
    }
}
