/*
 * Pairs a value of type T with a list of callbacks that take object arrays, built empty, from one
 * callback, or from a caller's list, and exposes both read-only.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarouselItemDataWithContext<T>
{
    private T mData;
    private List<System.Action<object[]>> mContext;

    public CarouselItemDataWithContext(T _data)
    {
        mData = _data;
        mContext = new List<System.Action<object[]>>();
    }
    public CarouselItemDataWithContext(T _data, List<System.Action<object[]>> _context )
    {
        mData = _data;
        // The caller's list is kept as given, so later edits by either side are shared, and null
        // stays null.
        mContext = _context;
    }
    public CarouselItemDataWithContext(T _data, System.Action<object[]> _context)
    {
        mData = _data;
        mContext = new List<System.Action<object[]>>(){_context};
    }
    public T Data
    {
        get
        {
            return mData;
        }
    }

    public List<System.Action<object[]>> Context
    {
        get
        {
            // Returns the stored list itself, so callers can add or remove callbacks.
            return mContext;
        }
    }
}
