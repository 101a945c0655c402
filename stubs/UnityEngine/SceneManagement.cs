// Stand-in for UnityEngine.SceneManagement (engine not available). LoadScene takes effect at the start of
// the next Engine.Step: it destroys the root objects not kept by DontDestroyOnLoad, calls
// SceneManager.SceneBuilder(name) (set by the host, which builds the scene's objects), makes the scene
// active and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		internal string nameValue;
		internal int index;

		public string name { get { return nameValue; } }
		public int buildIndex { get { return index; } }
		public bool IsValid() { return nameValue != null; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		// Builds the objects of a scene by name; set by the host.
		public static Action<string> SceneBuilder;

		// Scene names by build index, for LoadScene(int); set by the host.
		public static readonly List<string> BuildScenes = new List<string>();

		static Scene active = new Scene { nameValue = "", index = -1 };
		static Scene? pending;
		static LoadSceneMode pendingMode;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			pending = new Scene { nameValue = sceneName, index = BuildScenes.IndexOf(sceneName) };
			pendingMode = mode;
		}

		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			string n = sceneBuildIndex >= 0 && sceneBuildIndex < BuildScenes.Count ? BuildScenes[sceneBuildIndex] : sceneBuildIndex.ToString();
			pending = new Scene { nameValue = n, index = sceneBuildIndex };
			pendingMode = mode;
		}

		internal static void ProcessPending()
		{
			if (pending == null) return;
			Scene scene = pending.Value;
			LoadSceneMode mode = pendingMode;
			pending = null;
			if (mode == LoadSceneMode.Single)
				foreach (GameObject root in Engine.Roots())
					if (!root.keepOnLoad) Object.DestroyImmediate(root);
			SceneBuilder?.Invoke(scene.name);
			if (mode == LoadSceneMode.Single) active = scene;
			sceneLoaded?.Invoke(scene, mode);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void RemoveListener(UnityAction call) { listeners.Remove(call); }

		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}
