using UnityEngine;

/// <summary>
/// The circle (on the ground plane, x and z) the plane camera may look at: the world's available
/// area. While moving, the look point may go ADDITIONAL_RADIUS past its edge; a rollback pulls it
/// back onto the circle. Until the bounds are known every point is allowed.
/// </summary>
public class MoveZone
{
    public float ADDITIONAL_RADIUS;

    private Vector2 _center;
    private float _radius;
    private bool _hasBounds;
    private float _groundLevel;

    public void SetGroundLevel(float groundLevel)
    {
        _groundLevel = groundLevel;
    }

    public void UpdateWorldBounds(Vector2 center, float radius)
    {
        _center = center;
        _radius = radius;
        _hasBounds = true;
    }

    /// <summary>
    /// The point pulled into the circle widened by ADDITIONAL_RADIUS, on the ground level.
    /// </summary>
    public Vector3 GetMovePointInZone(Vector3 point)
    {
        return Clamp(point, _radius + ADDITIONAL_RADIUS);
    }

    /// <summary>
    /// The point pulled into the circle itself, on the ground level.
    /// </summary>
    public Vector3 GetMovePointInZoneWithRollaback(Vector3 point)
    {
        return Clamp(point, _radius);
    }

    private Vector3 Clamp(Vector3 point, float radius)
    {
        if (!_hasBounds)
        {
            return point;
        }
        Vector2 offset = new Vector2(point.x, point.z) - _center;
        float distance = offset.magnitude;
        if (distance > radius)
        {
            offset = offset * (radius / distance);
        }
        return new Vector3(_center.x + offset.x, _groundLevel, _center.y + offset.y);
    }
}
