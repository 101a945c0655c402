/*
 * Controls a list of UIToggles by index window: toggles inside the window are made visible or
 * checked, and the rest are cleared. Visibility goes through Disabler or NGUITools, depending on
 * UseDisabler. Both counts are computed from the toggles once in Awake and afterwards are set from
 * the requested length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToggleSwitcher : MonoBehaviour
{
    [SerializeField]
    private List<UIToggle> toggles;

    private bool useDisabler = true;

    public int CountChecked { get; private set; }

    public int CountVisible { get; private set; }

    public bool UseDisabler
    {
        get { return useDisabler; }
        set { useDisabler = value; }
    }

    private void Awake()
    {
        // Only active toggles are counted as checked, judged by the same UseDisabler choice as
        // visibility.
        CountChecked = Count(_toggle => isActive(_toggle) && _toggle.value);
        CountVisible = Count(isActive);
    }

    public void SetVisible(int _length, int _startIndex = 0)
    {
        EachElement(_length, _startIndex, (component, visible) =>
            {
                SetActive(component.gameObject, visible);
            });

        // Records _length as given, without clipping it to the number of toggles.
        CountVisible = _length;
    }

    private void SetActive(GameObject _go, bool _active)
    {
        if (UseDisabler)
        {
            Disabler.SetActive(_go, _active);
        }
        else
        {
            NGUITools.SetActive(_go, _active);
        }
    }

    public void SetChecked(int _length, int _startIndex = 0)
    {
        EachElement(_length, _startIndex, (component, active) => 
            {
                component.value = active;
            });

        CountChecked = _length;
    }

    private int Count(Predicate<UIToggle> _isSuitable)
    {
        int count = 0;
        foreach (UIToggle toggle in toggles)
        {
            if (_isSuitable(toggle))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Reads activity through the same mechanism that SetActive writes with, so counts match the
    /// chosen mode.
    /// </summary>
    private bool isActive(UIToggle _toggle)
    {
        if (UseDisabler)
        {
            return Disabler.GetActive(_toggle);
        }
        else
        {
            return _toggle.gameObject.activeSelf;
        }
    }

    private void EachElement(int _length, int _startIndex, Action<UIToggle, bool> _eacher)
    {
        int count = toggles.Count;
        // The window is half-open: with start 1, length 2 and four toggles, indices 1 and 2 get
        // true and indices 0 and 3 get false.
        int upper = _startIndex + _length;
        for (int i = 0; i < count; i++)
        {
            bool _visible = i >= _startIndex && i < upper;

            _eacher(toggles[i], _visible);
        }
    }
}
