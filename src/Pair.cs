/*
 * Serializable key and data pair, with linear-search helpers over sequences of pairs. Unity
 * serializes both private fields through SerializeField, and Equals compares key and data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Pair<K, D> {

    [SerializeField]
    private K mKey;
    [SerializeField]
    private D mData;

    public Pair() {
    }

    public Pair(K _key, D _data) {
        SetValue(_key, _data);
    }

    public Pair(Pair<K, D> _pair) {
        SetValue(_pair.mKey, _pair.mData);
    }

    public K Key {
        get {
            return mKey;
        }
    }

    public D Data {
        get {
            return mData;
        }
    }

    public void SetValue(K _key, D _data) {
        mKey = _key;
        mData = _data;
    }

    /// <summary>
    /// Linear search that returns the first pair whose key equals the given key, or null when none
    /// does.
    /// </summary>
    public static T Find<T>(IEnumerable<T> _enumerable, K _key) where T : Pair<K, D> {
        foreach (var pair in _enumerable) {
            if (pair.Key.Equals(_key)) {
                return pair;
            }
        }
        return null;
    }

    /// <summary>
    /// Works like Find but requires both key and data to match. _result stays null when the method
    /// returns false.
    /// </summary>
    public static bool TryGetPair<T>(IEnumerable<T> _enumerable, K _key, D _data, out T _result) where T : Pair<K, D> {
        _result = null;
        foreach (var pair in _enumerable) {
            if (pair.Key.Equals(_key)) {
                if (pair.Data.Equals(_data)) {
                    _result = pair;
                    return true;
                }
            }
        }
        return false;
    }
    
    #region USEFULL FOR REFERENCE
    public override bool Equals(object obj) {
        Pair<K, D> pair = obj as Pair<K, D>;
        return pair != null && pair.Key.Equals(Key) && pair.Data.Equals(Data);
    }

    public override int GetHashCode() {
        return base.GetHashCode();
    }
    #endregion
}
