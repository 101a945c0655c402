// Stand-in for UnityEngine's Object (engine not available): Unity's null semantics (a destroyed object
// compares equal to null and is false as a bool), names, instance ids, Instantiate as a deep copy of a
// GameObject hierarchy with its components, Destroy (deferred to the end of the frame), DontDestroyOnLoad,
// FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Gives engine objects Unity's null and equality rules through a destroyed flag and hands
	/// destruction and lookups to Engine. For a GameObject or component, Instantiate goes through
	/// Cloner, which copies the object tree first, then the component fields, points references
	/// inside the tree at their copies, and registers the new root.
	/// </summary>
	public class Object
	{
		static int nextId;
		internal bool destroyed;
		internal readonly int instanceId = System.Threading.Interlocked.Increment(ref nextId);
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null) return false;
			return this == o;
		}

		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Destruction

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// allowDestroyingAssets is ignored here, so an asset is destroyed like any other object;
		/// Unity refuses to destroy an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			// As in the engine, only a root object is kept; a child gets a warning.
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.keepOnLoad = true;
		}

		// Search

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type, false)) return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type, false).ToArray(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

		// Instantiation

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, default(Vector3), default(Quaternion)); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, default(Vector3), default(Quaternion)); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		internal virtual Object ShallowCopy() { return (Object)MemberwiseClone(); }
	}

	// Deep copy of a GameObject hierarchy: objects and components first, then their fields, with references
	// to anything inside the copied hierarchy re-pointed at the copies.
	static class Cloner
	{
		public static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				Engine.InitCopy(copy, original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, 0);
			Transform t = root.transform;
			if (parent != null) t.SetParent(parent, false);
			if (placed)
			{
				t.position = position;
				t.rotation = rotation;
			}
			Engine.Register(root, true);
			Engine.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, false);
			go.activeSelfValue = src.activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform st = src.transform;
			Transform dt = go.transform;
			if (st is RectTransform && !(dt is RectTransform)) dt = go.UseRectTransform();
			map[st] = dt;
			dt.localPositionValue = st.localPosition;
			dt.localRotationValue = st.localRotation;
			dt.localScaleValue = st.localScale;
			if (st is RectTransform srt) ((RectTransform)dt).CopyRect(srt);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc = go.CreateComponent(c.GetType(), false);
				if (c is Behaviour b) ((Behaviour)nc).enabledValue = b.enabled;
				map[c] = nc;
			}
			foreach (Transform child in st.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.AttachTo(dt);
			}
			return go;
		}

		static bool IsSerialized(FieldInfo f, bool stubType)
		{
			if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (stubType) return true;
			if (f.IsInitOnly || !SerializableType(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		// The kinds of field values the engine serializes: simple values, engine objects and structs,
		// [Serializable] types, and arrays or lists of those.
		static bool SerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
			{
				bool stubType = t.Assembly.GetName().Name != "Assembly-CSharp";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f, stubType)) continue;
					object v = f.GetValue(src);
					// A stand-in's private reference outside the copy is a cache the engine would not keep.
					if (v is Object && !map.ContainsKey(v) && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true) && !f.Name.Contains("k__BackingField")) v = null;
					f.SetValue(dst, Map(v, map, depth));
				}
			}
		}

		static object Map(object value, Dictionary<object, object> map, int depth)
		{
			// A null value stays null here, while Unity fills a null field of a [Serializable]
			// class type in the copy with a new instance.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			if (depth > 8) return value;
			Type vt = value.GetType();
			if (value is Array arr)
			{
				Array na = Array.CreateInstance(vt.GetElementType(), arr.Length);
				map[value] = na;
				for (int i = 0; i < arr.Length; i++) na.SetValue(Map(arr.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(vt);
				map[value] = nl;
				foreach (object e in (IList)value) nl.Add(Map(e, map, depth + 1));
				return nl;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary nd = (IDictionary)Activator.CreateInstance(vt);
				map[value] = nd;
				foreach (DictionaryEntry e in (IDictionary)value) nd[Map(e.Key, map, depth + 1)] = Map(e.Value, map, depth + 1);
				return nd;
			}
			if (vt.IsValueType && !vt.IsDefined(typeof(SerializableAttribute), false)) return value;
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && !vt.Namespace.StartsWithOrdinal("System"))
			{
				object copy = vt.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(vt);
				if (!vt.IsValueType) map[value] = copy;
				// Every instance field of a nested [Serializable] object is copied here, including
				// private, [NonSerialized] and dictionary fields; Unity copies only the fields it
				// serializes.
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsStatic) continue;
						object fv = f.GetValue(value);
						f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? fv : Map(fv, map, depth + 1));
					}
				return copy;
			}
			return value;
		}

		static bool StartsWithOrdinal(this string s, string prefix) { return s != null && s.StartsWith(prefix, StringComparison.Ordinal); }
	}
}
