/*
 * Stores GameObjects under ids of the form "prefix.key". Get hands over a registered object at
 * once; otherwise it queues the callback. RegisterObject runs and then drops any callbacks queued
 * for that id. Lookups use exact string keys, while removal by prefix ignores case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialObjectRegister
{
	public TutorialObjectRegister()
	{
		this.mRegister = new Dictionary<string, GameObject>();
		this.mCallbacks = new Dictionary<string, List<Action<GameObject>>>();
	}

	public string GenerateId(string _prefix, string _key)
	{
		return string.Format("{0}.{1}", _prefix, _key);
	}

	public void RegisterObject(string _prefix, string _key, GameObject _go)
	{
		string id = this.GenerateId(_prefix, _key);
		// Registering overwrites any earlier object under the same id.
		this.mRegister[id] = _go;
		if (!this.mCallbacks.ContainsKey(id))
		{
			return;
		}
		foreach (Action<GameObject> action in this.mCallbacks[id])
		{
			action(_go);
		}
		this.mCallbacks.Remove(id);
	}

	public void UnregisterObject(string _prefix, string _key)
	{
		string key = this.GenerateId(_prefix, _key);
		// Queued callbacks for this id are kept and still fire on a later registration.
		this.mRegister.Remove(key);
	}

	public void UnregisterObjects(string _prefix)
	{
		if (string.IsNullOrEmpty(_prefix))
		{
			return;
		}
		// The id prefix ends with the dot, so "shop" removes "shop.buy" and "SHOP.x" but not
		// "shopping.x". An empty prefix is ignored.
		string idPrefix = this.GenerateId(_prefix, string.Empty);
		this.RemovePrefix<GameObject>(this.mRegister, idPrefix);
		this.RemovePrefix<List<Action<GameObject>>>(this.mCallbacks, idPrefix);
	}

	public void ClearCallbacks()
	{
		this.mCallbacks.Clear();
	}

	public void Get(string _prefix, string _key, Action<GameObject> _callback)
	{
		this.Get(this.GenerateId(_prefix, _key), _callback);
	}

	public void Get(string _prefixedKey, Action<GameObject> _callback)
	{
		if (this.mRegister.ContainsKey(_prefixedKey))
		{
			_callback(this.mRegister[_prefixedKey]);
			return;
		}
		if (!this.mCallbacks.ContainsKey(_prefixedKey))
		{
			this.mCallbacks[_prefixedKey] = new List<Action<GameObject>>();
		}
		this.mCallbacks[_prefixedKey].Add(_callback);
	}

	private void RemovePrefix<T>(Dictionary<string, T> _dictionary, string _prefix)
	{
		// Keys are copied first because a dictionary cannot be modified while it is being
		// enumerated.
		foreach (string key in new List<string>(_dictionary.Keys))
		{
			if (key.StartsWith(_prefix, StringComparison.InvariantCultureIgnoreCase))
			{
				_dictionary.Remove(key);
			}
		}
	}

	private Dictionary<string, GameObject> mRegister;

	private Dictionary<string, List<Action<GameObject>>> mCallbacks;

	private const string TEMPLATE = "{0}.{1}";
}
