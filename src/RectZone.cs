/*
 * RectZone is a Zone shaped as a box of size mSize, centred on the object's position and turned by
 * its rotation.
 */
using UnityEngine;

public class RectZone : Zone
{
    [SerializeField]
    Vector3 mSize = Vector3.one;

    public Vector3 Size
    {
        get { return mSize; }
    }

    public override Vector3 RandomPoint
    {
        get
        {
            // Each axis is uniform within plus or minus half the size, then rotated and offset.
            return transform.rotation * new Vector3(mSize.x * (Random.value - 0.5f), mSize.y * (Random.value - 0.5f), mSize.z * (Random.value - 0.5f)) + transform.position;
        }
    }

    public override bool Contains(Vector3 _point)
    {
        var scaled = Quaternion.Inverse(transform.rotation) * (_point - transform.position);
        // Scale is ignored and the faces count as inside. With a size of (2, 2, 2), the local
        // point (1, 0, 0) is inside.
        return Mathf.Abs(scaled.x) <= mSize.x / 2 && Mathf.Abs(scaled.y) <= mSize.y / 2 && Mathf.Abs(scaled.z) <= mSize.z / 2;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = mColor;

        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
        Gizmos.DrawWireCube(Vector3.zero, mSize);
    }
}
