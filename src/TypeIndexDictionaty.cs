/*
 * Multi-map that files each added value under its runtime type and every type reachable from it,
 * so values can be looked up by any base class or interface. Add and Remove walk the same type set
 * from GetAllTypes, while Contains checks only the exact runtime type. Removing leaves empty lists
 * behind, so ContainsAny tests for elements rather than for key presence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tools;
using UWP;

public class TypeIndexDictionaty<T>
{
	readonly Dictionary <Type, List<T>> _internalCollection = new Dictionary <Type, List<T>> ();

	IEnumerator GetEnumerator()
	{
		return _internalCollection.GetEnumerator ();
	}

	IEnumerable<Type> GetAllTypes(Type type)
	{
		var actual = type;
		var result = new List<Type> ();

		if (actual == null) {
			return result;
		}

		// For a class B deriving from A and implementing IFoo, the set holds B, the interfaces
		// found from it, A, and further bases as BaseType returns them until null; Distinct drops
		// interfaces found more than once.
		while (actual != null) {
			result.Add (actual);
			result.AddRange (actual.GetFullTreeRecursive (a => a.GetInterfaces ()));
			actual = actual.BaseType ();
		}

		return result.Distinct ();
	}

	public void Clear ()
	{
		_internalCollection.Clear ();
	}

	public int Count
	{
		get
		{
			// Counts type keys, not values: a single B added as above yields several keys.
			return _internalCollection.Count;
		}
	}

	public void Add(T value)
	{
		if (value == null) 
		{
			throw new ArgumentNullException("value");
		}

		var all = GetAllTypes(value.GetType());

		foreach (var type in all) 
		{
			if (!_internalCollection.ContainsKey (type)) 
			{
				_internalCollection[type] = new List <T> ();	
			}

			// A value already in a type's list is not added twice, judged by Equals.
			if (!_internalCollection[type].Contains(value))
				_internalCollection [type].Add (value);
		}
	}

	public void Remove(T value)
	{
		// A null value throws here, and a value whose types were never added throws
		// KeyNotFoundException from the indexer.
		var all = GetAllTypes (value.GetType ());
		foreach (var t in all) 
		{
			_internalCollection [t].Remove (value);
		}
	}

	public bool TryGetValue(Type key, out List<T> value)
	{
		return _internalCollection.TryGetValue (key, out value);
	}

	public List<T> this[Type key]
	{
		get
		{
			return _internalCollection [key];
		}
		set
		{
			 _internalCollection[key] = value;
		}
	}

	public System.Collections.Generic.ICollection<Type> Keys 
	{
		get
		{
			return _internalCollection.Keys;
		}
	}

	public IEnumerable<T> Values
	{
		get
		{
			// Each value sits in several lists, so Distinct is needed to list it once.
			return _internalCollection.SelectMany (a => a.Value).Distinct();
		}
	}

	public bool Contains(T obj)
	{
		var type = obj.GetType ();
		return _internalCollection.ContainsKey (type) 
			&& _internalCollection [type].Contains (obj);
	}

	public bool ContainsAny(Type type)
	{
		return _internalCollection.ContainsKey (type) 
			&& _internalCollection [type].Any();
	}
}
