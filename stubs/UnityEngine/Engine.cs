// Stand-in for the Unity engine's player loop (engine not available).
//
// Frame step API, called by the host and by tests:
//   UnityEngine.Engine.Step(float deltaSeconds)
//     runs one frame: a pending SceneManager.LoadScene, then advances Time.time/deltaTime/frameCount
//     (deltaTime = deltaSeconds * Time.timeScale), then Start (for behaviours not yet started), FixedUpdate,
//     Update, due Invoke/InvokeRepeating calls, coroutines (yield null, WaitForSeconds in game time, WWW /
//     AsyncOperation until done, nested IEnumerator / Coroutine), LateUpdate, WaitForEndOfFrame coroutines,
//     and finally destroys the objects passed to Destroy whose time has come.
//   UnityEngine.Engine.Run(int frames, float deltaSeconds)  - Step repeated.
//   UnityEngine.Engine.Pause(bool paused)  - sends OnApplicationPause(paused) to every live behaviour.
//   UnityEngine.Engine.Quit()  - sends OnApplicationQuit and saves PlayerPrefs (Application.Quit does this too
//                                and sets Engine.QuitRequested, which a host loop can watch).
//   UnityEngine.Engine.Reset() - destroys every object and resets the clock (for tests).
//   UnityEngine.Engine.OnGUI(string press) - one immediate-mode GUI pass: sends OnGUI to every started behaviour;
//                                the button or toolbar tab with the text press (null: none) reports the click;
//                                returns the controls drawn ("button: \"text\"", "tab: \"text\"").
// Messages (Awake, OnEnable, Start, Update, ...) are found by reflection, public or private, and an exception
// thrown by one is logged through Debug.LogException as the engine does, without stopping the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> behaviours = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly HashSet<GameObject> assets = new HashSet<GameObject>();

		public static bool QuitRequested { get; private set; }

		public static void Step(float deltaSeconds)
		{
			SceneManagement.SceneManager.ProcessPending();
			Time.Advance(deltaSeconds);

			Component[] snapshot = behaviours.ToArray();
			foreach (Component c in snapshot)
				if (c.enabledState && !c.started && !c.destroyed)
				{
					c.started = true;
					object r = Messages.Call(c, "Start");
					if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
				}
			snapshot = behaviours.ToArray();
			foreach (Component c in snapshot)
				if (c.enabledState && c.started && !c.destroyed) Messages.Call(c, "FixedUpdate");
			foreach (Component c in snapshot)
				if (c.enabledState && c.started && !c.destroyed) Messages.Call(c, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (Component c in snapshot)
				if (c.enabledState && c.started && !c.destroyed) Messages.Call(c, "LateUpdate");
			RunCoroutines(true);
			ProcessDestroyQueue();
			Compact();
		}

		// Destroyed objects leave the registry here, once a frame, rather than one by one.
		internal static void Compact()
		{
			behaviours.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
		}

		public static void Run(int frames, float deltaSeconds)
		{
			for (int i = 0; i < frames; i++) Step(deltaSeconds);
		}

		public static List<string> OnGUI(string press)
		{
			GUI.BeginPass(press);
			foreach (Component c in behaviours.ToArray())
				if (c.enabledState && c.started && !c.destroyed) Messages.Call(c, "OnGUI");
			return GUI.EndPass();
		}

		public static void Pause(bool paused)
		{
			foreach (Component c in behaviours.ToArray())
				if (!c.destroyed && c.awoken) Messages.Call(c, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			QuitRequested = true;
			foreach (Component c in behaviours.ToArray())
				if (!c.destroyed && c.awoken) Messages.Call(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (GameObject go in Roots()) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			assets.Clear();
			Resources.ClearCache();
			SceneManagement.SceneManager.ClearPending();
			QuitRequested = false;
			Time.ResetClock();
		}

		// Registry

		internal static void Register(GameObject go, bool subtree)
		{
			if (go.isAsset) return;
			if (!go.registered)
			{
				go.registered = true;
				objects.Add(go);
				foreach (Component c in go.components)
					if (!(c is Transform)) behaviours.Add(c);
			}
			if (subtree)
				foreach (Transform child in go.transform.children) Register(child.gameObject, true);
		}

		internal static void AddComponentToRegistry(Component c)
		{
			if (c.gameObjectValue.registered) behaviours.Add(c);
		}

		internal static void MarkAsset(GameObject go)
		{
			go.isAsset = true;
			assets.Add(go);
			foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) yield return go;
		}

		internal static List<GameObject> Roots()
		{
			var list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && go.transform.parent == null) list.Add(go);
			return list;
		}

		internal static List<Object> FindAll(Type type, bool includeInactiveAndAssets)
		{
			var list = new List<Object>();
			IEnumerable<GameObject> source = objects.ToArray();
			if (includeInactiveAndAssets) source = new List<GameObject>(objects).Concat(assets);
			foreach (GameObject go in source)
			{
				if (go.destroyed || (!includeInactiveAndAssets && !go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			if (includeInactiveAndAssets)
				foreach (Object asset in Resources.LoadedAssets())
					if (!(asset is GameObject) && !(asset is Component) && type.IsInstanceOfType(asset) && !list.Contains(asset)) list.Add(asset);
			return list;
		}

		static IEnumerable<GameObject> Concat(this IEnumerable<GameObject> a, IEnumerable<GameObject> b)
		{
			foreach (GameObject x in a) yield return x;
			foreach (GameObject x in b) yield return x;
		}

		internal static void InitCopy(Object copy, Object original)
		{
			typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, new Object().GetInstanceID());
		}

		// Activation: Awake once the object is active, OnEnable/OnDisable as the enabled state changes.

		internal static void Refresh(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray()) RefreshComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void RefreshComponent(Component c)
		{
			if (c.destroyed || c is Transform) return;
			GameObject go = c.gameObjectValue;
			bool active = go.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				Messages.Call(c, "Awake");
				if (c.destroyed || go.destroyed) return;
				active = go.activeInHierarchy;
			}
			bool should = active && (!(c is Behaviour b) || b.enabledValue);
			if (should && !c.enabledState)
			{
				c.enabledState = true;
				Messages.Call(c, "OnEnable");
			}
			else if (!should && c.enabledState)
			{
				c.enabledState = false;
				Messages.Call(c, "OnDisable");
				if (!active && c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
		}

		// Blank wiring of a component's serialized fields (a prefab that no file holds has no wiring).

		internal static void WireBlankFields(Component c, int depth)
		{
			Type ct = c.GetType();
			if (ct.Assembly == typeof(Engine).Assembly) return;
			// Every object under a UI object is a UI object (its transform a RectTransform).
			bool ui = c.transform is RectTransform || c.transform.parent is RectTransform;
			if (ui) c.gameObjectValue.UseRectTransform();
			for (Type t = ct; t != null && !Cloner.IsEngineBase(t) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					Type ft = f.FieldType;
					if (f.GetValue(c) != null) continue;
					// The serializer never leaves a string null.
					if (ft == typeof(string))
					{
						f.SetValue(c, "");
						continue;
					}
					if (ft.IsArray)
					{
						f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
						continue;
					}
					if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						f.SetValue(c, Activator.CreateInstance(ft));
						continue;
					}
					// The serializer makes an instance of each serialized plain class (RectOffset, [Serializable] classes).
					if (ft == typeof(RectOffset) || (ft.IsClass && !ft.IsAbstract && !ft.IsGenericType && ft.IsDefined(typeof(SerializableAttribute), false)
						&& ft.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null))
					{
						f.SetValue(c, Activator.CreateInstance(ft));
						continue;
					}
					if (depth >= 6) continue;
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
					if (ft.IsAbstract || ft.IsInterface || ft.ContainsGenericParameters) continue;
					if (ft.IsAssignableFrom(ct) || ct.IsAssignableFrom(ft)) continue;
					// A prefab file's child of the field's name is the object the field refers to.
					Transform named = c.transform.Find(f.Name);
					if (named != null)
					{
						f.SetValue(c, ft == typeof(GameObject) ? named.gameObject : ft == typeof(Transform) ? named : (object)(named.GetComponent(ft) ?? named.gameObject.AddComponent(ft)));
						continue;
					}
					GameObject child = new GameObject(f.Name, false);
					if (c.gameObjectValue.isAsset) child.isAsset = true;
					child.transform.AttachTo(c.transform);
					if (ui) child.UseRectTransform();
					if (c.gameObjectValue.registered) Register(child, false);
					if (c.gameObjectValue.isAsset) MarkAsset(child);
					object value;
					if (ft == typeof(GameObject)) value = child;
					else if (ft == typeof(Transform)) value = child.transform;
					else if (ft == typeof(RectTransform)) value = child.UseRectTransform();
					else
					{
						child.AddRequiredComponents(ft);
						foreach (RequireComponent rc in ft.GetCustomAttributes(typeof(RequireComponent), true))
							foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
								if (req != null && child.GetComponent(req) == null) child.CreateComponent(req, false);
						Component added = child.CreateComponent(ft, false);
						WireBlankFields(added, depth + 1);
						value = added;
					}
					f.SetValue(c, value);
				}
			}
		}

		// Destruction

		internal static void QueueDestroy(Object obj, float when)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static void ProcessDestroyQueue()
		{
			if (destroyQueue.Count == 0) return;
			var due = destroyQueue.FindAll(p => p.Value <= Time.time);
			destroyQueue.RemoveAll(p => p.Value <= Time.time);
			foreach (var p in due) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				DestroyTree(go);
				go.transform.AttachTo(null);
			}
			else if (obj is Component c)
			{
				if (c is Transform t) { DestroyNow(t.gameObject); return; }
				DestroyComponent(c);
				c.gameObjectValue.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		// As in the engine, an object's components get OnDestroy before its children's, which are still
		// there for them.
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform)) DestroyComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.transform.destroyed = true;
			go.destroyed = true;
			assets.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c.enabledState)
			{
				c.enabledState = false;
				Messages.Call(c, "OnDisable");
			}
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines();
				mb.CancelInvoke();
			}
			if (c.awoken) Messages.Call(c, "OnDestroy");
			c.destroyed = true;
		}

		// Invoke

		internal sealed class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
			public bool cancelled;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled || e.target.destroyed) { e.cancelled = true; continue; }
				if (e.time > Time.time) continue;
				if (Messages.FindOne(e.target.GetType(), e.method) == null)
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
				else Messages.Call(e.target, e.method);
				if (e.repeat > 0f) e.time += e.repeat;
				else e.cancelled = true;
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		// Coroutines

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; continue; }
				if (co.Ready(endOfFrame)) co.Resume();
			}
			coroutines.RemoveAll(c => c.done);
		}
	}

	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) return found;
			var list = new List<MethodInfo>();
			var seen = new HashSet<int>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > 1 || seen.Contains(n)) continue;
					seen.Add(n);
					list.Add(m);
				}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		internal static object Call(Component target, string name, params object[] args)
		{
			MethodInfo[] ms = Find(target.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = null;
			foreach (MethodInfo x in ms)
				if (x.GetParameters().Length == args.Length) { m = x; break; }
			if (m == null)
			{
				m = ms[0];
				args = m.GetParameters().Length == 0 ? Array.Empty<object>() : new object[] { null };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// SendMessage: true when the target has a method of that name.
		internal static bool Send(Component target, string name, object value)
		{
			MethodInfo[] ms = Find(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = ms[0];
			foreach (MethodInfo x in ms)
				if (x.GetParameters().Length == 1 && value != null) m = x;
			object[] args = m.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value };
			try
			{
				object r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static MethodInfo FindOne(Type type, string name)
		{
			MethodInfo[] ms = Find(type, name);
			return ms.Length > 0 ? ms[0] : null;
		}
	}
}
