/*
 * Base for OptScroller item views; SetData and Dispose are empty virtual hooks.
 */
using System;
using UnityEngine;

public class ItemRenderer : MonoBehaviour, IDisposable
{
    public virtual void SetData(object _data)
    {

    }

    public virtual void Dispose()
    {

    }
}
