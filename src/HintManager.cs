/*
 * Keeps a map from UI components to hint data and turns object-tracker hover reports into hint
 * created and removed events, which HintsView listens to for display. Init subscribes UpdateHint
 * to IObjectTracker.OnObjectsOver, and Destroy unsubscribes and drops the shown hint. On each
 * report the first component with bound data becomes the hovered object. Moving to another bound
 * component raises OnHintRemoved for the old one, then OnHintCreated for the new one, and losing
 * hover raises only OnHintRemoved. The constructor stores itself in the static Instance, so the
 * most recently constructed manager is the one returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[InstantiateAtRegister]
public class HintManager : ServiceBase, IHintManager {

    private static IHintManager instance;

    public static IHintManager Instance {
        get { return instance; }
    }

    public event Action<HintData, Component> OnHintCreated;

    public event Action<HintData> OnHintRemoved;

    /// <summary>
    /// The component whose hint is shown, or null. RemoveHint looks it up in _dataDict, so it has
    /// to stay bound while it is set here.
    /// </summary>
    private Component mCurrentOveredObject;
    private Dictionary<Component, HintData> _dataDict = new Dictionary<Component, HintData>();
    private bool mEnabled = true;

    public HintManager() {
        instance = this;
    }

    public void Init() {
        Use<IObjectTracker>().OnObjectsOver += UpdateHint;
    }

    /// <summary>
    /// A hint with System platform is never stored. Rebinding the same data object keeps the entry
    /// and its visible hint.
    /// </summary>
    public void BindHint(Component _element, HintData _data) {
        if (_data.Platform == HintPlatform.System)
        {
            return;
        }
        HintData hintData;
        _dataDict.TryGetValue(_element, out hintData);
        // Different data for an already bound element is removed first, hiding its visible hint,
        // before the new data is stored below.
        if (hintData != null && hintData != _data)
        {
            UnbindHint(_element);
        }
        if (_data != null)
        {
            _dataDict[_element] = _data;
        }
    }

    public void BindHint(Clickable _element, string _text) {
        BindHint(_element, new TextHintData() { Text = _text });
    }

    public void UnbindHint(Component _element) {
        if (_element != null)
        {
            // this is a current hint
            if (mCurrentOveredObject == _element)
            {
                // RemoveHint reads the entry from _dataDict, so it must run before the entry is
                // removed below.
                RemoveHint(mCurrentOveredObject);
                mCurrentOveredObject = null;
            }
        }
        if (_element != null && _dataDict.ContainsKey(_element))
        {
            _dataDict.Remove(_element);
        }
    }

    /// <summary>
    /// Setting false hides the current hint through RemoveAll but keeps every binding, and
    /// UpdateHint ignores reports until it is true again.
    /// </summary>
    bool Enabled
    {
        get { return mEnabled; }
        set
        {
            mEnabled = value;
            if (!mEnabled)
            {
                RemoveAll();
            }
        }
    }

    public void Destroy() {
        Use<IObjectTracker>().OnObjectsOver -= UpdateHint;
        RemoveAll();
    }

    private void UpdateHint(IEnumerable<Component> components) {
        if (!Enabled)
        {
            return;
        }

        Component current = GetMovingObject();
        if (current == null)
        {
            current = GetHoveredObject(components);
        }
        if (current != null)
        {
            // hovered over some object
            if (mCurrentOveredObject != current)
            {
                // Reached only when hover moved to a different bound component. Staying on the
                // same one raises nothing, so a hint is created once per hover entry and the old
                // one is removed first.
                if (mCurrentOveredObject != null)
                {
                    RemoveHint(mCurrentOveredObject);
                }
                mCurrentOveredObject = current;
                CreateHint(mCurrentOveredObject);
            }
        }
        else if (mCurrentOveredObject != null)
        {
            RemoveHint(mCurrentOveredObject);
            mCurrentOveredObject = null;
        }
    }

    private Component GetHoveredObject(IEnumerable<Component> components)
    {
        // Tracker order decides: the first component that has a _dataDict entry wins, unbound ones
        // are passed over, and null means none is bound.
        return components.FirstOrDefault(component =>
        {
            return _dataDict.ContainsKey(component);
        });
    }

    private Component GetMovingObject()
    {
        return null;
    }

    private void Update() {

    }

    private bool MouseButtonIsPressed() {
        return Input.GetMouseButton(0) || Input.GetMouseButton(1);
    }

    private bool HasDraggedMapObject() {
        return GetMovingObject() != null;
    }

    private void RemoveHint(Component _obj) {
        // Indexes the dictionary directly, so a component without an entry throws
        // KeyNotFoundException.
        HintData hintData = _dataDict[_obj];
        if (OnHintRemoved != null)
        {
            OnHintRemoved(hintData);
        }
    }

    private void CreateHint(Component obj) {
        HintData hintData = _dataDict[obj];
        if (OnHintCreated != null)
        {
            OnHintCreated(hintData, obj);
        }
    }

    private void RemoveAll() {
        // Unity's implicit bool on Component is false for null and for destroyed objects, so a
        // destroyed hovered object raises no removal but is still cleared.
        if (mCurrentOveredObject)
        {
            RemoveHint(mCurrentOveredObject);
        }
        mCurrentOveredObject = null;
    }
}

/// <summary>
/// Text hint data that adds a list of lines, each with its own counter text and counter colour, and
/// an Update callback that receives this data.
/// </summary>
public class QuestHintData : TextHintData
{
    public class Line
    {
        public string Text;
        public string CounterText;
        public Color CounterColor;
    }
    public Action<QuestHintData> Update;
    public List<Line> Lines;
}
