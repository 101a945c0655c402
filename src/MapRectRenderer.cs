/*
 * Shapes and places a highlight mesh to frame a view's grid bounds. SetItem stores the view and
 * forces a full refresh, and Update then follows the bounds each frame, moving the transform when
 * the position changes and reshaping the mesh when the size changes. Reshaping sets listed vertex
 * x and y coordinates to an outer edge (half the size plus padding) and an inner edge (outer minus
 * border width).
 */
using System.Collections.Generic;
using UnityEngine;

public class MapRectRenderer : MonoBehaviour {
    /// <summary>
    /// Height of the rectangle above the ground plane.
    /// </summary>
    private const float LIFT_SIZE = 0.5f;

    [SerializeField]
    private MeshFilter meshFilter;

    [SerializeField]
    private MeshRenderer meshRenderer;

    private MapRect bounds;
    private IMapObjectView view;

    /// <summary>
    /// Border width removed from the outer edge to get the inner edge on each axis.
    /// </summary>
    private Vector2 borders = new Vector2(0.8f, 0.8f);
    /// <summary>
    /// Implicit Vector3-to-Vector2 conversion keeps only x and y.
    /// </summary>
    private Vector2 paddings = new Vector3(0.3f, 0.3f);

    /// <summary>
    /// Each list holds mesh vertex indices whose x or y is set to one coordinate in ModifyVertices;
    /// an index appears in one list per axis.
    /// </summary>
    private List<int> leftOut = new List<int>() { 16, 18, 8, 10, 28, 30 };
    private List<int> leftIn = new List<int>() { 19, 17, 11, 9, 31, 29, 0, 2, 5, 7 };
    private List<int> rightIn = new List<int>() { 3, 1, 6, 4, 21, 23, 13, 15, 25, 27 };
    private List<int> rightOut = new List<int>() { 22, 20, 14, 12, 26, 24 };

    private List<int> topOut = new List<int>() { 16, 19, 0, 3, 21, 22 };
    private List<int> topIn = new List<int>() { 18, 17, 2, 1, 23, 20, 8, 11, 13, 14 };
    private List<int> bottomIn = new List<int>() { 10, 9, 15, 12, 28, 31, 5, 6, 25, 26 };
    private List<int> bottomOut = new List<int>() { 30, 29, 7, 4, 27, 24 };

    public void SetItem(IMapObjectView _view) {
        view = _view;
        // Clearing the cached bounds makes the next Update treat both position and size as
        // changed.
        bounds = null;
        Update();
    }

    private void Update() {
        if (view == null) {
            return;
        }

        var gridBounds = view.GetGridBounds();

        if (gridBounds == null) {
            return;
        }

        // Compares against the last applied bounds, so unchanged bounds cost nothing per frame.
        var isPositionChanged = (bounds == null || gridBounds.X != bounds.X || gridBounds.Y != bounds.Y);
        var isSizeChanged = (bounds == null || gridBounds.Width != bounds.Width || gridBounds.Height != bounds.Height);

        if (isPositionChanged) {
            // Centres the mesh on the bounds in the XZ plane: X=4, Y=6, Width=2, Height=3 gives
            // (5, 0.5, 7.5).
            transform.position = new Vector3(gridBounds.X + gridBounds.Width / 2f, LIFT_SIZE, gridBounds.Y + gridBounds.Height / 2f);
        }

        if (isSizeChanged) {
            ModifyVertices(new Vector2(gridBounds.Width, gridBounds.Height));
        }

        if (isPositionChanged || isSizeChanged) {
            // Cached only after applying, so a null gridBounds frame leaves the previous bounds in
            // place.
            bounds = gridBounds;
        }
    }

    private void ModifyVertices(Vector2 _size) {
        var vertices = meshFilter.mesh.vertices;

        // For size (2, 3): outside = (1.3, 1.8) and inside = (0.5, 1.0).
        var outside = _size / 2f + paddings;
        var inside = outside - borders;

        foreach (var index in leftOut) {
            vertices[index].x = -outside.x;
        }

        foreach (var index in leftIn) {
            vertices[index].x = -inside.x;
        }

        foreach (var index in rightIn) {
            vertices[index].x = inside.x;
        }

        foreach (var index in rightOut) {
            vertices[index].x = outside.x;
        }

        foreach (var index in topOut) {
            vertices[index].y = outside.y;
        }

        foreach (var index in topIn) {
            vertices[index].y = inside.y;
        }

        foreach (var index in bottomIn) {
            vertices[index].y = -inside.y;
        }

        foreach (var index in bottomOut) {
            vertices[index].y = -outside.y;
        }

        // The edited copy must be assigned back for the mesh to change; normals are then
        // recomputed for the new shape.
        meshFilter.mesh.vertices = vertices;
        meshFilter.mesh.RecalculateNormals();
    }
}
