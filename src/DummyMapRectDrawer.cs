/*
 * No-op IMapRectDrawer: binding or unbinding views draws and stores nothing.
 */
using UnityEngine;

public class DummyMapRectDrawer : ServiceBase, IMapRectDrawer {
    public void Bind(IMapObjectView view) {
    }

    public void Unbind(IMapObjectView view) {
    }

    public void UnbindAll() {
    }
}
