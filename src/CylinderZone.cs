/*
 * CylinderZone is a Zone shaped as a cylinder along the object's local Y axis, centred on its
 * position, with radius mRadius and total height mHeight.
 */
using UnityEngine;

public class CylinderZone : Zone
{
    [SerializeField]
    private float mRadius = 1;
    [SerializeField]
    private float mHeight = 1;

    public override Vector3 RandomPoint
    {
        get
        {
            Vector2 v = Random.insideUnitCircle * mRadius;

            return transform.rotation * new Vector3(v.x, (Random.value - 0.5f) * mHeight, v.y) + transform.position;
        }
    }

    public override bool Contains(Vector3 _point)
    {
        var scaled = Quaternion.Inverse(transform.rotation) * (_point - transform.position);
        // The point is moved into the local frame, ignoring scale, and the boundary counts as
        // inside. With radius 1 and height 2, the local point (0.6, 0.9, 0.8) gives 0.36 + 0.64 =
        // 1 and 0.9 ≤ 1, so it is inside.
        return Vector3.Scale(scaled, new Vector3(1, 0, 1)).sqrMagnitude <= mRadius * mRadius
            && (Mathf.Abs(scaled.y) <= mHeight / 2);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = mColor;

        // The gizmo is a wire sphere stretched into an ellipsoid, not a true cylinder.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(mRadius, mHeight, mRadius));
        Gizmos.DrawWireSphere(Vector3.zero, 1f);
    }
}
