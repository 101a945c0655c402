/*
 * Abstract map object view whose subclasses each decide how to attach a dragon view.
 */
using UnityEngine;


public abstract class ADragonLocationView:MapObjectView
{
    public abstract void SetDragon(DragonObjectView dragon);

    protected ADragonLocationView(MapObjectModel model)
        : base(model)
    {

    }
}
