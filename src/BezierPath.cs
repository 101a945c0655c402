using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A smooth path through given points, made of one cubic Bezier segment between each pair of
/// neighbours. Interpolate builds the control points; GetDrawingPointsOfCurve samples the curve.
/// </summary>
public class BezierPath
{
    private const int SEGMENTS_PER_CURVE = 10;

    private readonly List<Vector3> mControlPoints = new List<Vector3>();
    private int mCurveCount;

    /// <summary>
    /// Scale sets how far the control points reach along the tangent, as a share of the segment
    /// length (0.5 is a usual value). The tangent at an inner point runs from its previous to its
    /// next neighbour, so the curve passes each point without a corner. Fewer than two points give
    /// no curve.
    /// </summary>
    public void Interpolate(List<Vector3> segmentPoints, float scale)
    {
        mControlPoints.Clear();
        mCurveCount = 0;

        if (segmentPoints == null || segmentPoints.Count < 2)
        {
            return;
        }

        for (int i = 0; i < segmentPoints.Count; i++)
        {
            if (i == 0)
            {
                var p1 = segmentPoints[i];
                var p2 = segmentPoints[i + 1];
                mControlPoints.Add(p1);
                mControlPoints.Add(p1 + (p2 - p1) * scale);
            }
            else if (i == segmentPoints.Count - 1)
            {
                var p0 = segmentPoints[i - 1];
                var p1 = segmentPoints[i];
                mControlPoints.Add(p1 + (p0 - p1) * scale);
                mControlPoints.Add(p1);
            }
            else
            {
                var p0 = segmentPoints[i - 1];
                var p1 = segmentPoints[i];
                var p2 = segmentPoints[i + 1];
                var tangent = (p2 - p0).normalized;
                mControlPoints.Add(p1 - tangent * ((p1 - p0).magnitude * scale));
                mControlPoints.Add(p1);
                mControlPoints.Add(p1 + tangent * ((p2 - p1).magnitude * scale));
            }
        }

        mCurveCount = (mControlPoints.Count - 1) / 3;
    }

    /// <summary>
    /// The path's points in order: the first, then SEGMENTS_PER_CURVE points along each segment,
    /// ending on the last given point. Empty before Interpolate.
    /// </summary>
    public List<Vector3> GetDrawingPointsOfCurve()
    {
        var drawingPoints = new List<Vector3>();

        for (int curve = 0; curve < mCurveCount; curve++)
        {
            int first = curve * 3;
            if (curve == 0)
            {
                drawingPoints.Add(mControlPoints[first]);
            }

            for (int step = 1; step <= SEGMENTS_PER_CURVE; step++)
            {
                float t = step / (float)SEGMENTS_PER_CURVE;
                drawingPoints.Add(CalculateBezierPoint(t, mControlPoints[first], mControlPoints[first + 1],
                    mControlPoints[first + 2], mControlPoints[first + 3]));
            }
        }

        return drawingPoints;
    }

    /// <summary>
    /// A copy of the control points: each given point with its handles, 3n+1 points for n
    /// segments.
    /// </summary>
    public List<Vector3> GetControlPoints()
    {
        return new List<Vector3>(mControlPoints);
    }

    private static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1f - t;
        float tt = t * t;
        float uu = u * u;

        return p0 * (uu * u) + p1 * (3f * uu * t) + p2 * (3f * u * tt) + p3 * (tt * t);
    }
}
