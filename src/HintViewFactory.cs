/*
 * Creates hint views from hint data. Only TextHintData and its subclasses are supported; any other
 * type throws.
 */
using System;
using UnityEngine;

public class HintViewFactory {

    private readonly IGameObjectsPool mModel;

    public HintViewFactory(IGameObjectsPool _model) {
        if (mModel == null)
        {
            mModel = null;
        }
        mModel = _model;
    }

    public IHintView CreateHintView(HintData _data, GameObject _parent) {
        if (_data is TextHintData)
        {    
            // Instantiates the TextHint prefab as a child of _parent and returns its TextHintView.
            // QuestHintData matches here too and gets the same text view.
            TextHintView view = NGUITools.AddChild(_parent, ResourceStorage.Instance.Get<GameObject>("TextHint")).GetComponent<TextHintView>();
            view.transform.parent = _parent.transform;
            return view;
        }
        
        throw new Exception("Unknown hintdata " + _data.GetType());
    }
}
