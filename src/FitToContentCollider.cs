/*
 * Keeps a BoxCollider on this object centred on and sized to the NGUI widget bounds beneath it,
 * recomputed every frame in both edit and play mode. GetCollider caches the collider and adds a
 * trigger collider when none exists. Values are assigned only when they differ.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FitToContentCollider : MonoBehaviour
{
    private BoxCollider mBoxCollider;

    private void Update()
    {
        BoxCollider boxCollider = GetCollider();

        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform);
        Vector3 colliderSize = bounds.size;

        Vector3 boundsCenter = bounds.center;

        if (!boxCollider.center.Equals(boundsCenter))
        {
            boxCollider.center = boundsCenter;
        }

        if (!boxCollider.size.Equals(colliderSize))
        {
            boxCollider.size = colliderSize;
        }
    }

    private BoxCollider GetCollider()
    {
        if (mBoxCollider == null)
        {
            mBoxCollider = this.GetComponent<BoxCollider>();
            if (mBoxCollider == null)
            {
                mBoxCollider = this.gameObject.AddComponent<BoxCollider>();
                mBoxCollider.isTrigger = true;
            }
        }

        return mBoxCollider;
    }
}
