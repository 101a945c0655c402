/*
 * Binds the layout wrapper to a Layout container, forwarding add, remove and element listing to
 * it; indexed lookup is not supported and throws.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

internal class LayoutAdapter<T> : NGUIUILayoutWrapper<T, Layout> 
    where T : MonoBehaviour
{
    public LayoutAdapter(Layout table) : base(table)
    {

    }

    public override void Reposition()
    {
        Container.Reposition(true, 1);
    }

    public override T GetComponentAt(int index) {
        throw new NotSupportedException();
    }

    protected override void RemoveTransformFromLayout(Transform t)
    {
        Container.Remove(t);
    }

    protected override void AddTransformToLayout(Transform t)
    {
        // New elements always go to the end of the layout through AddLast.
        Container.AddLast(t);
    }

    protected override List<Transform> GetComponentsInLayout()
    {
        return Container.Elements;
    }

}
