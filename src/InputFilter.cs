/*
 * An allow-list: every value passes while it is disabled, and only added values pass once it is
 * enabled.
 */
using System.Collections.Generic;

public class InputFilter<T>
{
    // data
    private readonly HashSet<T> _allowedSet = new HashSet<T>();

    // properties
    public bool IsEnabled { get; set; }

    // Api
    public bool Allows(T _data)
    {
        // Allow does not turn the filter on; IsEnabled has to be set separately.
        return !IsEnabled || _allowedSet.Contains(_data);
    }

    public void Allow(T value)
    {
        _allowedSet.Add(value);
    }

    public void ClearAndDisable()
    {
        _allowedSet.Clear();
        IsEnabled = false;
    }
}
