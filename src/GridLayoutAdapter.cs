/*
 * Binds the layout wrapper to a UIGrid, forwarding add, remove, child listing and repositioning to
 * the grid's own child methods.
 */
using System.Collections.Generic;
using UnityEngine;

internal class GridLayoutAdapter<T> : NGUIUILayoutWrapper<T, UIGrid> 
    where T : MonoBehaviour
{
    public GridLayoutAdapter(UIGrid table) : base(table)
    {

    }

    protected override void RemoveTransformFromLayout(Transform t)
    {
        Container.RemoveChild(t);
    }

    protected override void AddTransformToLayout(Transform t)
    {
        Container.AddChild(t);
    }

    protected override List<Transform> GetComponentsInLayout()
    {
        return Container.GetChildList();
    }

    public override void Reposition()
    {
        Container.Reposition();
    }

    public override T GetComponentAt(int index)
    {
        // Returns null when the grid has no child at that index, or when the child carries no T.
        Transform a = Container.GetChild(index);
        if (a == null) return null;

        return a.GetComponent<T>();
    }

}
