/*
 * Draws a highlight rectangle around the map object under the cursor or the one being moved. Views
 * are bound by their Clickable component into a map, and the object tracker's hover event looks up
 * the first bound component, with the cursor's moving object taking precedence. One shared
 * renderer, created from a prefab when the container is set, is shown with that view's bounds or
 * hidden when nothing qualifies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapRectDrawer : ServiceBase, IMapRectDrawer {
    private MapRectRenderer _rectRenderer;
    /// <summary>
    /// Keyed by each view's Clickable component; each component maps to one view.
    /// </summary>
    private readonly Dictionary<Component, IMapObjectView> _map = new Dictionary<Component, IMapObjectView>();
    /// <summary>
    /// The component whose view is currently highlighted, so redraws happen only when the target
    /// changes.
    /// </summary>
    private Component hoveredObject;

    public override void OnContainerSet() {
        base.OnContainerSet();

        // The renderer starts inactive and is switched on by DrawRect only once something is
        // hovered.
        var rendererGo = Use<Instantiator>().Instantiate("gameObjects", Resources.Load("Content/Prefabs/Objects/HighlightPlane"));
        _rectRenderer = rendererGo.GetComponent<MapRectRenderer>();
        rendererGo.SetActive(false);

        Use<IObjectTracker>().OnObjectsOver += HandleOnObjectOver;
    }

    public void Bind(IMapObjectView view) {
        if (view == null) {
            throw new ArgumentNullException("view");
        }

        var component = view.Clickable;

        if (component) {
            // Rebinding the same view to the same component is a no-op.
            if (_map.ContainsKey(component) && _map[component] == view) {
                return;
            }

            // Drops any entries for this view first, so a view whose Clickable changed is re-keyed
            // instead of leaving a stale entry.
            Unbind(view);
        }

        if (component == null) {
            return;
        }

        // If a different view already holds this component, Dictionary.Add throws
        // ArgumentException.
        _map.Add(component, view);
    }

    public void Unbind(IMapObjectView view) {
        // Iterates a copy so entries can be removed during the loop; every component mapped to the
        // view is removed.
        foreach (var item in _map.ToList()) {
            if (item.Value != view) {
                continue;
            }

            var component = item.Key;

            // Hides the highlight if the unbound component was the one being drawn.
            if (hoveredObject == component) {
                DrawRect(null);
            }

            _map.Remove(component);
        }
    }

    public void UnbindAll() {
        _map.Clear();
        DrawRect(null);
    }

    private void HandleOnObjectOver(IEnumerable<Component> components) {
        // A moving object wins over hovered components; the hover list is searched only when
        // nothing bound is being moved.
        var movingObject = GetMovingObject();

        if (movingObject == null) {
            movingObject = GetHoveredObject(components);
        }

        if (movingObject != null) {
            if (hoveredObject != movingObject) {
                hoveredObject = movingObject;
                DrawRect(_map[hoveredObject]);
            }
        } else if (hoveredObject != null) {
            DrawRect(null);
            hoveredObject = null;
        }
    }

    private Component GetHoveredObject(IEnumerable<Component> _components) {
        // Returns the first bound component in the tracker's order, or null if none is bound.
        return _components.FirstOrDefault(component => _map.ContainsKey(component));
    }

    private Component GetMovingObject() {
        var movingObject = Use<ICursorManager>().GetMovingMapObject();

        if (movingObject != null && movingObject.Clickable != null && _map.ContainsKey(movingObject.Clickable)) {
            return movingObject.Clickable;
        }

        return null;
    }

    private void DrawRect(IMapObjectView view) {
        if (view is DragonQuestObstacleMapObjectView) { // при наведении на квестовые препятствия ничего не должно происходить
            return;
        }

        // Unity's null check: skips drawing if the renderer was destroyed.
        if (!_rectRenderer) {
            return;
        }

        // The renderer is active only while a view is shown; passing null just hides it.
        _rectRenderer.gameObject.SetActive(view != null);

        if (view != null) {
            _rectRenderer.SetItem(view);
        }
    }
}
