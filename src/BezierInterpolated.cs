/*
 * Runs BezierPath interpolation over the given points with a factor of 0.5, then exposes the
 * resulting curve points and control points.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierInterpolated
{
    public List<Vector3> Gizmos { set; get; }
    public List<Vector3> DrawingPoints { set; get; }

    public void BezierInterpolate(List<Vector3> _points)
    {
        var path = new BezierPath();
        path.Interpolate(_points, 0.5f);

        this.DrawingPoints = path.GetDrawingPointsOfCurve();
        this.Gizmos = path.GetControlPoints();
    }
}
