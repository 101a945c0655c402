using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DLResources;
using Object = UnityEngine.Object;

/// <summary>
/// Resource storage interface.
/// </summary>
public interface IResourceStorage : IViewService 
{
    /// <summary>
    /// Get version resource name.
    /// </summary>
    int GetResourceVersion(string resName);
    /// <summary>
    /// Indicates whether resource with given name is exist.
    /// </summary>
    bool AssetExists(string assetName);

    /// <summary>
    /// Add resources by name only once in storage.
    /// </summary>
    void AddResources(string name, Object resources);

    /// <summary>
    /// Clears the resources.
    /// </summary>
    int ClearResources(IEnumerable<AssetInfo> resources);

    /// <summary>
    /// Synchronous lookup by name, unlike the callback overload further down.
    /// </summary>
    T Get<T>(string name) where T : Object;

    /// <summary>
    /// Constrained to class rather than Object, so any reference type can be passed.
    /// </summary>
    T FixLocalShaders<T>(T source) where T : class;
    
    void ClearAllLoadedResourcesActions();

    /// <summary>
    /// owner ties the request to an object, so RemoveCallBacks can later drop it by name and owner.
    /// log defaults to false and hasOwner to true.
    /// </summary>
    void Get<T>(string name, Object owner, Action<T> callback, bool log = false, bool hasOwner = true) where T : Object;

    /// <summary>
    /// Takes no owner, so these callbacks cannot be removed by owner.
    /// </summary>
    void GetUnsafe<T>(string name, Action<T> callback) where T : Object;

    /// <summary>
    /// Remove path object from map loaedAsset and from callbacks_ drictionary
    /// </summary>
    /// <param name="name"></param>
    /// <param name="owner"></param>
    void RemoveCallBacks(string name, Object owner);

    string GetScriptAsset(string scriptName);

    /// <summary>
    /// Unload resource with name from storage.
    /// </summary>
    void Unload(string name);

    /// <summary>
    /// returns an object from the pool, but does not call cleanup or tear-down functions
    /// </summary>
    /// <param name="key"></param>
    /// <param name="forceRelease"></param>
    void ReleaseResourceByKey(string key, bool forceRelease = false);

    /// <summary>
    /// Frees resources that are not in use. IsUsedAssets checks a set of assets before they are
    /// cleared.
    /// </summary>
    void ClearUnused();

    bool IsUsedAssets(IEnumerable<AssetInfo> resources);

    void ClearCounters();

    /// <summary>
    /// Uninit and Dispose are separate members, so tearing down and releasing are separate steps.
    /// </summary>
    void Uninit();
    /// <summary>
    /// Constrained to Component, so the result is a component of the instantiated asset.
    /// </summary>
    T Instantiate<T>(string name) where T : Component;
    void Dispose();
}
