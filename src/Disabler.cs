/*
 * Hides and shows UI objects without deactivating them in Unity. A hidden object is moved to a
 * fixed large x position and, if it is an anchored UIRect, detached from its anchors. One static
 * dictionary keyed by GameObject records each object's logical active flag, its saved anchors and
 * position, and a not-removable mark. Objects that were never registered count as active and
 * removable. The params and Component overloads forward each element to the GameObject version,
 * and only a call that changes the logical flag touches the object.
 */
using System.Collections.Generic;
using UnityEngine;

internal class Disabler {
    private static readonly Dictionary<GameObject, Data> mData = new Dictionary<GameObject, Data>();

    public static void SetActive(Component component, bool value) {
        if (component != null) {
            SetActive(component.gameObject, value);
        }
    }

    public static void SetActive(GameObject gameObject, bool value) {
        if (gameObject == null) {
            return;
        }

        // A first sighting registers the object as active, so showing an untracked object changes
        // nothing and hiding it goes ahead.
        if (!mData.ContainsKey(gameObject)) {
            mData[gameObject] = new Data();
            mData[gameObject].Active = true;
        }

        if (GetActive(gameObject) != value) {
            var d = mData[gameObject];
            d.Active = value;

            var rect = gameObject.GetComponent<UIRect>();
            if (rect != null) {
                if (value && d.AnchorTarget != null && d.Anchors != null) {
                    rect.SetAnchor(d.AnchorTarget, d.Anchors[0], d.Anchors[1], d.Anchors[2], d.Anchors[3]);
                } else if (!value && rect.isAnchored) {
                    // Offsets are saved in left, bottom, right, top order, which is the order
                    // SetAnchor receives them on show. Only the left anchor's target is kept, so
                    // on show all four sides are re-anchored to that one object.
                    d.Anchors = new[] {rect.leftAnchor.absolute, rect.bottomAnchor.absolute, rect.rightAnchor.absolute, rect.topAnchor.absolute};
                    d.AnchorTarget = rect.leftAnchor.target.gameObject;
                    // Clearing every target keeps anchor updates from repositioning the rect over
                    // the x shift applied below.
                    rect.leftAnchor.target = null;
                    rect.rightAnchor.target = null;
                    rect.topAnchor.target = null;
                    rect.bottomAnchor.target = null;
                }
            }

            // Position is stored on hide and cleared on show, so each hide saves the position the
            // object has at that moment.
            if (!value && d.Position == null) {
                d.Position = gameObject.transform.localPosition;
            }

            if (value) {
                if (d.Position != null) {
                    gameObject.transform.localPosition = d.Position.Value;
                    d.Position = null;
                }
            } else {
                // Only x is overwritten and y and z are kept. The position saved above is what a
                // later show restores.
                gameObject.transform.localPosition = new Vector3(900001f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
            }
        }
    }

    public static void SetActive(bool _is, params Component[] components) {
        foreach (var component in components) {
            SetActive(component, _is);
        }
    }

    public static void SetActive(bool _is, params GameObject[] gameObjects) {
        foreach (var gameObject in gameObjects) {
            SetActive(gameObject, _is);
        }
    }

    public static void MarkNotRemovable(GameObject gameObject) {
        if (!mData.ContainsKey(gameObject)) {
            mData[gameObject] = new Data();
            mData[gameObject].Active = true;
        }

        mData[gameObject].NotRemovable = true;
    }

    public static bool IsRemovable(GameObject gameObject) {
        if (gameObject == null) {
            return true;
        }

        // Objects never passed to MarkNotRemovable, including untracked ones, are reported as
        // removable.
        return mData.ContainsKey(gameObject) ? !mData[gameObject].NotRemovable : true;
    }

    public static bool GetActive(GameObject gameObject) {
        if (gameObject == null) {
            return false;
        }

        // A null object reads as inactive, while an object missing from the dictionary reads as
        // active, matching the default set on registration.
        return mData.ContainsKey(gameObject) ? mData[gameObject].Active : true;
    }

    public static bool GetActive(Component component) {
        if (component == null) {
            return false;
        }

        return GetActive(component.gameObject);
    }

    private class Data {
        public bool Active;
        public GameObject AnchorTarget;
        public int[] Anchors;
        public bool NotRemovable;
        public Vector3? Position;
    }
}
