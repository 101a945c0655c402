/*
 * Contract for the view of one object model. It exposes game, current and preview GameObjects,
 * initialization with an optional completion callback, and effect creation. It also provides hint
 * and effect points, plus events for release, prefab instantiation, game-view setup and finished
 * init.
 */
using System;
using UnityEngine;

public interface IObjectView
{
    event Action<MouseProxyEvent> OnRelease;
    event Action OnPrefabInstantiated;
    event Action<IObjectView> OnSetGameView;
    event Action<IObjectView> OnInitDone;

    Action<MouseProxyEvent> OnClick { get; set; }
    GameObject GameInstance { get; }
    GameObject CurrentInstance { get; }
    GameObject PreviewInstance { get; set; }
    IObjectModel Model { get; }
    bool Initialized { get; }
    int ViewId { get; }
    string StatePrefabId { get;}

    void Destroy();
    void Init(Action<IObjectView> done = null);
    void NotifyGameViewSetup();
    bool GetHintPoint(out Vector3 result);
    GameObject CreateEffect(string effectId);
    void SetTimerVisible(bool visible);
    /// <summary>
    /// The point is handed to a callback as a nullable Vector3, so it may arrive as null.
    /// </summary>
    void GetEffectPoint(Action<Vector3?> done);
}
