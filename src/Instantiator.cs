/*
 * Creates view objects under a parent, at the root, or under named category roots. Every path ends
 * in Instantiate(Transform, ...), which builds the object through IViewFactory and then places it.
 * Category roots are empty GameObjects that are created on demand and cached by name. The static
 * Instance is assigned when the service container is attached.
 */
using UnityEngine;
using System.Collections.Generic;
using Garsatia.Core.Config;

[InstantiateAtRegister]
public class Instantiator : ServiceBase, IResettable, IViewService
{
    private const string _platformPrefix = "android";

    private static Instantiator _instance;

    private Dictionary <string, Transform> _objects = new Dictionary<string, Transform>();

    public static Instantiator Instance
    {
        get
        {
            return _instance;
        }
    }

    public override void OnContainerSet()
    {
        base.OnContainerSet();
        _instance = this;
    }

    public GameObject InstantiateAtRoot(Object prefab)
    {
        // Uses the prefab's own stored position and rotation, and the prefab must be a GameObject.
        var tr = ((GameObject)prefab).transform;

        return InstantiateAtRoot(prefab, tr.position, tr.rotation);
    }

    public GameObject InstantiateAtRoot(Object prefab, Vector3 position, Quaternion rotation)
    {
        GameObject go = Instantiate((Transform)null, prefab, position, rotation);

        return go;
    }

    public GameObject Instantiate(string category, Object prefab)
    {
        var root = GetCategory(category);

        GameObject instance = Instantiate(root, prefab, root.position, root.rotation);

        return instance;
    }

    public GameObject Instantiate(string category, Object prefab, Vector3 position, Quaternion rotation)
    {
        var root = GetCategory(category);

        GameObject instance = Instantiate(root, prefab, position, rotation);

        return instance;
    }

    public GameObject InstantiateAtParent(Transform parent, Object prefab)
    {
        return Instantiate(parent, prefab, parent.position, parent.rotation);
    }
    
    public GameObject Instantiate(Transform parent, Object prefab, Vector3 position, Quaternion rotation)
    {
        var parentObj = parent != null ? parent.gameObject : null;
        
        GameObject newObject = Use<ViewCreation.IViewFactory>().CreateView(null, parentObj, (GameObject)prefab).gameObject;
        
        if (newObject != null)
        {
            // The parent is set before position and rotation, and both are assigned in world
            // space, so the parent's transform does not offset them.
            newObject.transform.parent = parent;

            newObject.transform.position = position;

            newObject.transform.rotation = rotation;

            // With local resource loading, the "android#" marker is removed from the instance
            // name.
            if (Use<IConfig>().ResLoader == ResourceLoaderType.LOCAL)
            {
                newObject.name = newObject.name.Replace("android#", string.Empty);
            }
        }

        return newObject;
    }

    /// <summary>
    /// Only forgets the cached roots; the root GameObjects already in the scene are kept.
    /// </summary>
    public void ResetCategories()
    {
        _objects.Clear();
    }

    private Transform GetCategory(string category)
    {
        // Unity reports a destroyed root as null, so its stale entry is dropped and a fresh root
        // with the same name is created.
        if (_objects.ContainsKey(category) && (_objects[category] == null))
        {
            _objects.Remove(category);
        }

        if (!_objects.ContainsKey(category))
        {
            GameObject go = new GameObject(category);

            _objects.Add(category, go.transform);
        }

        return _objects[category];
    }

    public void Reset()
    {
        ResetCategories();
    }

}
