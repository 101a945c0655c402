/*
 * Binds the layout wrapper to a UITable by editing the list returned by GetChildList for adds and
 * removes; indexed lookup throws NotSupportedException.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

internal class TableLayoutAdapter<T> : NGUIUILayoutWrapper<T, UITable> 
    where T : MonoBehaviour
{
    public TableLayoutAdapter(UITable table) : base(table)
    {

    }

    public override void Reposition()
    {
        // Adds and removes only edit the child list; the table lays its elements out here.
        Container.Reposition();
    }

    public override T GetComponentAt(int index) {
        throw new NotSupportedException();
    }

    protected override void RemoveTransformFromLayout(Transform t)
    {
        Container.GetChildList().Remove(t);
    }

    protected override void AddTransformToLayout(Transform t)
    {
        Container.GetChildList().Add(t);
    }

    protected override List<Transform> GetComponentsInLayout()
    {
        return Container.GetChildList();
    }

}
