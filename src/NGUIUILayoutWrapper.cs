/*
 * Keeps a set of T widgets inside an NGUI container, with subclasses binding add, remove, listing
 * and reposition to one layout type. The constructor takes the first active T under the container
 * as a template and hides it. AddElement reuses that template when no active T is present and
 * clones it otherwise, and RemoveElement hides the template but destroys clones.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

internal abstract class NGUIUILayoutWrapper<T, UI> 
    where T : MonoBehaviour 
    where UI : UIWidgetContainer 
{
    /// <summary>
    /// Template element; it is never destroyed, only hidden or shown.
    /// </summary>
    protected readonly T Component;
    protected readonly UI Container;

    public NGUIUILayoutWrapper(UI container)
    {
        Container = container;
        if (Container == null)
            throw new Exception("Prefab error. Container is null");

        Component = Container.GetComponentInChildren<T>();
        if (Component == null)
            throw new Exception("Prefab error. Have no " + typeof(T) + " child on " + typeof(UI));

        Component.gameObject.SetActive(false);
    }

    /// <summary>
    /// Counts only active T components on the container and its children, so a hidden template
    /// alone counts as zero.
    /// </summary>
    public int CurrentElementId
    {
        get { return Container.GetComponentsInChildren<T>().Length; }
    }

    public abstract void Reposition();
    public abstract T GetComponentAt(int index);

    public void RemoveElement(T element)
    {
        if (element.Equals(Component))
        {
            element.gameObject.SetActive(false);
        }
        else
        {
            NGUITools.Destroy(element.gameObject);
        }

        RemoveTransformFromLayout(element.transform);
    }

    protected abstract void RemoveTransformFromLayout(Transform t);

    public void Clear()
    {
        if (Container == null) return;

        var componentsInLayout = GetComponentsInLayout();

        //copy to array. The layout's list changes while elements are removed
        var transforms = componentsInLayout.ToArray();

        for (int i = 0; i < transforms.Length; i++)
        {
            Transform t = transforms[i];
            T element = t.GetComponent<T>();
            if (element != null) RemoveElement(element);
        }
    }
    

    public T AddElement()
    {
        return ClonePrefab();
    }

    private T ClonePrefab()
    {
        T result;
        // On a fresh wrapper the count is 0, so the template itself is shown and returned; a
        // second call sees 1 and clones the template through NGUITools.AddChild.
        if (CurrentElementId > 0)
        {
            result = NGUITools.AddChild(Container.gameObject, Component.gameObject).GetComponent<T>();
            result.gameObject.SetActive(true);
        }
        else
        {
            result = Component;
            Component.gameObject.SetActive(true);
        }

        AddTransformToLayout(result.transform);

        return result;
    }

    protected abstract void AddTransformToLayout(Transform t);

    protected abstract List<Transform> GetComponentsInLayout();
}
