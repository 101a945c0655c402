/*
 * Gives the preview camera on its own GameObject, looked up on first use and cached, plus pivot
 * transforms assigned from outside.
 */
using UnityEngine;

public class DragonPreviewCamera : MonoBehaviour
{
    private Camera _cachedCamera;
    public Camera PreviewCamera {
        get
        {
            // Unity's == is also true for a destroyed camera, so the lookup runs again after that.
            if (_cachedCamera == null)
            {
                _cachedCamera = GetComponent<Camera>();
            }

            return _cachedCamera;
        }
    }

    public Transform[] TeamPivots;
    public Transform ArrowPivot;
}
