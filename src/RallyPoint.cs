/*
 * RallyPoint is a marker tied to an owner transform. It can report whether the owner or any point
 * lies within mRadius. Create builds a new one as a sibling of the owner with the given radius.
 * The Position setter moves the marker under the owner's current parent before setting its world
 * position.
 */
using UnityEngine;

public class RallyPoint : MonoBehaviour
{
    [SerializeField]
    private float mRadius;
    [SerializeField]
    private Transform mOwner;

    public Transform Owner
    {
        get { return mOwner; }
        private set { mOwner = value; }
    }
    public bool IsNear
    {
        get
        {
            return IsNearPoint(Owner.position);
        }
    }
    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.parent = Owner.parent;
            transform.position = value;
        }
    }

    public bool IsNearPoint(Vector3 _point)
    {
        // The comparison is strict, so a point exactly on the radius is not near. With radius 2, a
        // squared distance of 4 gives false.
        return (transform.position - _point).sqrMagnitude < mRadius * mRadius;
    }
    public void LookAt()
    {
        transform.LookAt(Owner);
    }
    public void LookAt(Vector3 _point)
    {
        transform.LookAt(_point);
    }
    public void Inverce()
    {
        // Negating forward turns the marker to face the opposite way.
        transform.forward *= -1;
    }

    public static RallyPoint Create(Transform _owner, Vector3 _position, float _radius = 1)
    {
        // The marker gets its own new GameObject, named after the owner.
        RallyPoint component = new GameObject(_owner.name + "'s RallyPoint").AddComponent<RallyPoint>();
        component.transform.parent = _owner.transform.parent;
        component.transform.position = _position;
        component.mRadius = _radius;
        component.Owner = _owner;

        return component;
    }

    public void SetRadius(float _radius)
    {
        mRadius = _radius;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(transform.position, mRadius);
        Gizmos.DrawLine(transform.position, Owner.position);
    }
}
