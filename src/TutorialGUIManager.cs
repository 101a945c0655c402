/*
 * Steers tutorial input through layers. EnableTutorialBlocking lets the GUI camera receive events
 * only from the tutorial and blocker layers. Objects the tutorial highlights are moved to the
 * tutorial layer through LayerObserver so they stay clickable. DisableTutorialBlocking restores
 * the GUI layer and undoes every tracked layer change. The manager also spawns arrows, bubbles and
 * hints as children of the tutorial container, and creates click-area scalers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TutorialGUIManager
{
    private const string TutorialLayerName = "TutorialGUI";
    private const string GUILayerName = "GUI";
    private const string BlockerLayerName = "BlockerPanel";

    private readonly UICamera mCamera;
    
    private readonly int mTutorialLayer;
    private readonly int blockerLayer;
    private readonly int mGUILayer;

    GameObject mContainer;

    private List<LayerObserver> mTutorialLayerObjects = new List<LayerObserver>();

    public TutorialGUIManager(UICamera _camera, GameObject _tutorLayer)
    {
        mCamera = _camera;
        mTutorialLayer = LayerMask.NameToLayer(TutorialLayerName);
        mGUILayer = LayerMask.NameToLayer(GUILayerName);
        blockerLayer = LayerMask.NameToLayer(BlockerLayerName);
        mContainer = _tutorLayer;
    }

    public void EnableTutorialBlocking()
    {
        // Example: with the tutorial layer at 8 and the blocker at 9, the mask is 256 | 512 = 768,
        // so widgets on the plain GUI layer stop getting clicks.
        mCamera.eventReceiverMask = (LayerMask)(1 << mTutorialLayer | 1 << blockerLayer);
    }

    public void DisableTutorialBlocking()
    {
        mCamera.eventReceiverMask = (LayerMask)(1 << mGUILayer | 1 << blockerLayer);
        foreach (var observableLayerObject in mTutorialLayerObjects)
        {
            // Skips observers that Unity has already destroyed.
            if (observableLayerObject != null)
            {
                LayerObserver.RemoveLayer(observableLayerObject);
            }
        }
        mTutorialLayerObjects.Clear();
    }

    public void EnableTutorialObject(GameObject _go)
    {
        // Duplicates are skipped, so the list holds each observer at most once and
        // DisableTutorialBlocking reverts it once.
        var observer = LayerObserver.SetLayer(_go, mTutorialLayer);
        if(!mTutorialLayerObjects.Contains(observer))
            mTutorialLayerObjects.Add(observer);
    }

    public void EnableSkipTutorialObject(GameObject _go)
    {
        // Not added to the tracked list, so DisableTutorialBlocking leaves the object on the
        // tutorial layer; DisableSkipTutorialObject reverts it.
        LayerObserver.SetLayer(_go, mTutorialLayer);
    }

    public bool IsTutorialEnabled(GameObject _go)
    {
        return _go.layer == mTutorialLayer;
    }

    public bool IsBubbleEnabled
    {
        get { return mContainer.GetComponentInChildren<TutorialBubbleElementMediator>() != null; }
    }

    public bool HasRestrictions
    {
        get
        {
            foreach (var observableLayerObject in mTutorialLayerObjects)
            {
                // NGUITools.GetActive on a component checks that it is enabled and active in the
                // hierarchy, so hidden highlighted objects don't count.
                if (NGUITools.GetActive(observableLayerObject)) return true;
            }
            return false;
        }
    }

    public void DisableTutorialObject(GameObject _go)
    {
        if (_go == null) return;

        var observer = _go.GetComponent<LayerObserver>();
        // Only objects enabled through EnableTutorialObject are reverted here.
        if (observer == null || !mTutorialLayerObjects.Contains(observer)) return;

        mTutorialLayerObjects.Remove(observer);
        LayerObserver.RemoveLayer(observer);
    }

    public void DisableSkipTutorialObject(GameObject _go)
    {
        if (_go == null) return;

        var observer = _go.GetComponent<LayerObserver>();
        if (observer == null) return;
        LayerObserver.RemoveLayer(observer);
    }

    public TutorialClickAreaElementMediator ScaleClickArea(GameObject _target, float _factor)
    {
        // The scaler is created as a new root GameObject, not under the tutorial container.
        var scaler = new GameObject("Scaler").AddComponent<TutorialClickAreaElementMediator>();
        scaler.SetTarget(_target.transform, _factor);

        return scaler;
    }
 
    public TutorialArrowElement ShowArrow(GameObject _target, string _prefabName, Orientation _orientation, Vector2? _offset = null)
    {
        var arrow = InstantianeOnTop<TutorialArrowElement>(_prefabName);
        arrow.SetTarget(_target.transform, _orientation);

        return arrow;
    }

    public TutorialBubbleElementMediator ShowBubble(GameObject _target, string _prefabName, float _factor = 1)
    {
        var bubble = InstantianeOnTop<TutorialBubbleElementMediator>(_prefabName);
        bubble.SetTarget(_target.transform, _factor);

        return bubble;
    }

    public DialogTutorialInfoMediator ShowHint()
    {
        return InstantianeOnTop<DialogTutorialInfoMediator>("DialogTutorialInfo");
    }

    public void CloseHint(DialogTutorialInfoMediator _hintDialog)
    {
        _hintDialog.Close();
        _hintDialog.Dispose();
        UnityEngine.Object.Destroy(_hintDialog.gameObject);
    }

    private T InstantianeOnTop<T>(string _prefabName) where T:Component
    {
        var element = ResourceStorage.Instance.Get<GameObject>(_prefabName);
        element = NGUITools.AddChild(mContainer, element);
        // Raising the depth by 1000 draws the element above the regular GUI. The returned
        // component is null if the prefab has no T.
        NGUITools.AdjustDepth(element.gameObject, 1000);

        return element.GetComponent<T>();
    }




}
