/*
 * Runs registered actions every frame from one GameObject. The first Add creates that GameObject,
 * and a Remove that empties the list destroys it. Adding the same action twice has no effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UpdateEventProvider : MonoBehaviour
{
	static GameObject _go;
	static List<System.Action> _handlers = new List<System.Action>();

	public static void Add(System.Action _handler) {
		if(_go == null) {
			_go = new GameObject("UpdateEventProvider", typeof(UpdateEventProvider));
		}
		if(!_handlers.Contains(_handler)) {
			_handlers.Add (_handler);
		}
	}

	public static void Remove(System.Action _handler) {
		if(_handlers.Contains(_handler)) {
			_handlers.Remove(_handler);
		}
		if(_handlers.Count == 0 && _go != null) {
			GameObject.DestroyImmediate(_go);
		}
	}

	public void Update() {
		// Iterating over a copy lets a handler call Add or Remove while the loop runs.
		System.Action[] handlers = _handlers.ToArray();
		foreach(System.Action a in handlers) {
			a();
		}
	}
	public static void Clear() {
		_handlers.Clear();
	}
}
