// Stand-in for UnityEngine.SceneManagement (engine not available). LoadScene takes effect at the start of
// the next Engine.Step: it destroys the root objects not kept by DontDestroyOnLoad, calls
// SceneManager.SceneBuilder(name) (set by the host, which builds the scene's objects) and raises
// sceneLoaded. Also UnityEngine.Events: UnityAction and UnityEvent with its listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0
	}

	public struct Scene
	{
		internal string nameValue;

		public string name { get { return nameValue; } }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		// Builds the objects of a scene by name; set by the host.
		public static Action<string> SceneBuilder;

		// Scene names by build index, for LoadScene(int); set by the host.
		public static readonly List<string> BuildScenes = new List<string>();

		static string pending;

		public static void LoadScene(string sceneName) { pending = sceneName; }

		public static void LoadScene(int sceneBuildIndex)
		{
			pending = sceneBuildIndex >= 0 && sceneBuildIndex < BuildScenes.Count ? BuildScenes[sceneBuildIndex] : sceneBuildIndex.ToString();
		}

		internal static void ClearPending() { pending = null; }

		internal static void ProcessPending()
		{
			if (pending == null) return;
			Scene scene = new Scene { nameValue = pending };
			pending = null;
			foreach (GameObject root in Engine.Roots())
				if (!root.keepOnLoad) Object.DestroyImmediate(root);
			Engine.Compact();
			try
			{
				SceneBuilder?.Invoke(scene.name);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			if (sceneLoaded == null) return;
			foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
			{
				try
				{
					handler(scene, LoadSceneMode.Single);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0);
		}
	}

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}
