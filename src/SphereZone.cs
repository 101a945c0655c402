/*
 * SphereZone is a Zone shaped as a sphere of mRadius around the object's position, so rotation has
 * no effect. RandomPoint picks a point inside the sphere, and Contains counts the surface as
 * inside.
 */
using UnityEngine;

public class SphereZone : Zone
{
    [SerializeField]
    public float mRadius = 1;

    public float Radius
    {
        get { return mRadius; }
    }

    public override Vector3 RandomPoint
    {
        get
        {
            return Random.insideUnitSphere * mRadius + transform.position;
        }
    }

    public override bool Contains(Vector3 _point)
    {
        return (transform.position - _point).sqrMagnitude <= mRadius * mRadius;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = mColor;

        Gizmos.DrawWireSphere(transform.position, mRadius);
    }
}
