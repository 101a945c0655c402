/*
 * Tints every NGUI colour component under a GameObject, including inactive children, by
 * multiplying each one's original colour by a given colour, and can restore those originals later.
 * SetColorEffect attaches or reuses the mediator and calls SetColor. SetColor rescans the
 * hierarchy into four typed groups, recording the original colours the first time each component
 * is seen, then tints every group. The originals are keyed by instance ID in a dictionary that
 * lasts as long as the mediator, so repeated tints multiply the originals instead of compounding.
 * RollBackColor writes the originals back, either on request or when the mediator is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorEffectElementMediator : MonoBehaviour
{
    /// <summary>
    /// Rebuilt on every SetColor call; stays null until the first call, which is why RollBackColor
    /// checks it.
    /// </summary>
    private ComponentOperationsBase[] mComponentOperations;
    private List<Component> mIgnoreList;

    private Color mColor;

    /// <summary>
    /// Original colours keyed by component instance ID. An entry is written only once, so the
    /// stored value is always the colour from before the first tint.
    /// </summary>
    private Dictionary<int, Color[]> mSavedCollors = new Dictionary<int, Color[]>();


    /// <summary>
    /// Reuses an existing mediator on the target, so repeated calls share one saved-colour cache.
    /// The ignore list replaces any earlier list rather than merging with it.
    /// </summary>
    public static ColorEffectElementMediator SetColorEffect(GameObject _target, Color _color, List<Component> _ignoreList = null)
    {
        ColorEffectElementMediator effect = _target.GetComponent<ColorEffectElementMediator>();
        if (effect == null)
        {
            effect = _target.AddComponent<ColorEffectElementMediator>();
        }

        effect.mIgnoreList = _ignoreList;

        effect.SetColor(_color);

        return effect;
    }

    public static void RemoveColorEffect(ColorEffectElementMediator _effect)
	{
		_effect.RollBackColor();
	}

    /// <summary>
    /// Restores the original colours when the mediator is removed, so a tint never outlives its
    /// component.
    /// </summary>
    void OnDestroy()
	{
		RollBackColor();
	}
    
	/// <summary>
	/// The else-if chain puts each component into only the first group it matches. UILabel is
	/// checked before UIWidget because NGUI labels are widgets; otherwise a label's effect colour
	/// would never be saved or tinted.
	/// </summary>
	private void CacheComponentsWithColor()
	{
        ComponentOperations<TweenColor> tween = new ComponentOperations<TweenColor>(AddTweenColor, SetTweenColor, ResetTweenColor);        
        ComponentOperations<UIButtonColor> button = new ComponentOperations<UIButtonColor>(AddButtonColor, SetButtonColor, ResetButtonColor);
        ComponentOperations<UILabel> label = new ComponentOperations<UILabel>(AddLabelColor, SetLabelColor, ResetLabelColor);
        ComponentOperations<UIWidget> widget = new ComponentOperations<UIWidget>(AddWidgetColor, SetWidgetColor, ResetWidgetColor);

        // Passing true includes inactive children, so hidden widgets are tinted too and look right
        // once shown. The scan also covers this GameObject itself.
        foreach (var component in gameObject.GetComponentsInChildren<Component>(true))
        {
            if (component is TweenColor)
            {
                tween.Add((TweenColor)component);
            }
            else if (component is UIButtonColor)
            {
                button.Add((UIButtonColor)component);
            }
            else if (component is UILabel)
            {
                label.Add((UILabel)component);
            }
            else if (component is UIWidget)
            {
                widget.Add((UIWidget)component);
            }
        }

       mComponentOperations = new ComponentOperationsBase[] { tween, button, label, widget } ;
	}


    private void AddTweenColor(TweenColor _tween)
    {
        int id = _tween.GetInstanceID();

        Color[] colors;
        if (!mSavedCollors.TryGetValue(id, out colors))
        {
            // Both tween endpoints are saved, so the whole animation is tinted and not only its
            // current frame.
            mSavedCollors[id] = new Color[] { _tween.from, _tween.to };
        }
    }
    private void SetTweenColor(TweenColor _tween, Color _color)
    {
        int id = _tween.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            // Unity multiplies colours per channel, alpha included. For example, from (1, 0.5, 0,
            // 1) tinted by (0.5, 0.5, 0.5, 1) becomes (0.5, 0.25, 0, 1).
            _tween.from = colors[0] * _color;
            _tween.to = colors[1] * _color;
            // Restarts the tween so that its next frames use the new endpoints.
            _tween.ResetToBeginning();
        }
    }
    private void ResetTweenColor(TweenColor _tween)
    {
        int id = _tween.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            _tween.from = colors[0];
            _tween.to = colors[1];
            _tween.ResetToBeginning();
        }
    }

    private void AddButtonColor(UIButtonColor _button)
    {
        int id = _button.GetInstanceID();

        Color[] colors;
        if (!mSavedCollors.TryGetValue(id, out colors))
        {
            mSavedCollors[id] = new Color[] { _button.defaultColor };
        }
    }
    private void SetButtonColor(UIButtonColor _button, Color _color)
    {
        int id = _button.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            _button.defaultColor = colors[0] * _color;
        }
    }
    private void ResetButtonColor(UIButtonColor _button)
    {
        int id = _button.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            _button.defaultColor = colors[0];
        }
    }

	private void AddLabelColor(UILabel _label)
	{
        int id = _label.GetInstanceID();

        Color[] colors;
        if (!mSavedCollors.TryGetValue(id, out colors))
        {
            // The effect colour (outline or shadow) is kept alongside the main colour so that both
            // get tinted together.
            mSavedCollors[id] = new Color[] { _label.color, _label.effectColor };
        }
	}
	private void SetLabelColor(UILabel _label, Color _color)
    {
        int id = _label.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            _label.color = colors[0] * _color;
            _label.effectColor = colors[1] * _color;
        }
	}
	private void ResetLabelColor(UILabel _label)
    {
        int id = _label.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            _label.color = colors[0];
            _label.effectColor = colors[1];
        }
	}	

	private void AddWidgetColor(UIWidget _widget)
	{
        int id = _widget.GetInstanceID();

        Color[] colors;
        if (!mSavedCollors.TryGetValue(id, out colors))
        {
            mSavedCollors[id] = new Color[] { _widget.color };
        }
	}
	private void SetWidgetColor(UIWidget _widget, Color _color)
    {
        int id = _widget.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            _widget.color = colors[0] * _color;
        }
	}
	private void ResetWidgetColor(UIWidget _widget)
    {
        int id = _widget.GetInstanceID();

        Color[] colors;
        if (mSavedCollors.TryGetValue(id, out colors))
        {
            _widget.color = colors[0];
        }
	}	

    /// <summary>
    /// Components that are ignored still have their originals saved during the scan; only the tint
    /// is skipped for them.
    /// </summary>
    public void SetColor(Color _color)
    {
        CacheComponentsWithColor();

        if (mComponentOperations == null)
            return;

        for (int i = 0; i < mComponentOperations.Length; i++)
        {
            // The ignore list is copied into each group before Set, because the groups are
            // recreated by every scan.
            mComponentOperations[i].mIgnoreList = mIgnoreList;
            mComponentOperations[i].Set(_color);
        }
    }
	/// <summary>
	/// Restores every live component in every group and does not consult the ignore list. Saved
	/// entries are kept, so a later SetColor tints from the same originals again.
	/// </summary>
	private void RollBackColor()
	{
        if (mComponentOperations != null)
        {
            for (int i = 0; i < mComponentOperations.Length; i++)
            {
                mComponentOperations[i].Reset();
            }
        }
	}

    abstract class ComponentOperationsBase
    {
        public List<Component> mIgnoreList;

        public abstract void Set(Color _color);
        public abstract void Reset();        
    }

    /// <summary>
    /// Pairs a set of components of one type with the delegates that save, tint and restore their
    /// colours. The HashSet ignores duplicate adds.
    /// </summary>
    class ComponentOperations<T> : ComponentOperationsBase, IEnumerable<T> where T : Component
    {
        public delegate void AddComponentColor(T _component);
        public delegate void SetComponentColor(T _component, Color _color);
        public delegate void ResetComponentColor(T _component);

        private AddComponentColor mAddMethod;
        private SetComponentColor mSetMethod;
        private ResetComponentColor mResetMethd;

        HashSet<T> mComponents = new HashSet<T>();

        public ComponentOperations(AddComponentColor _addMethod, SetComponentColor _setMethod, ResetComponentColor _resetMethod)
        {
            mAddMethod = _addMethod;
            mSetMethod = _setMethod;
            mResetMethd = _resetMethod;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mComponents.GetEnumerator();
        }

        /// <summary>
        /// Stores the component and then saves its original colour through the add delegate.
        /// </summary>
        public void Add(T _component)
        {
            mComponents.Add(_component);
            mAddMethod(_component);
        }

        public override void Set(Color _color)
        {
            foreach (var component in mComponents)
            {
                // Unity's overloaded null check skips components destroyed since the scan.
                if (component != null)
                {
                    if (mIgnoreList != null && mIgnoreList.Contains(component))
                        continue;
                    
                    mSetMethod(component, _color);
                }
            }
        }

        public override void Reset()
        {
            foreach (var component in mComponents)
            {
                if (component != null)
                {
                    mResetMethd(component);
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return mComponents.GetEnumerator();
        }
    }
}
