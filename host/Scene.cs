// The host's part of the engine: builds the objects that the scene files of the Unity project would hold.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Scene
	{
		// Main scene "ngui": the entry point, the GUI root and the two debug widgets that PrepareMainSceneTask finds.
		public const string Main = "ngui";

		public static void Install()
		{
			SceneManager.SceneBuilder = Build;
		}

		public static void Build(string name)
		{
			if (name != Main)
				return;
			new GameObject("GuiManager").AddComponent<GuiManager>();
			new GameObject("SimpleLineChart").AddComponent<SimpleLineChart>();
			new GameObject("HUDFPS").AddComponent<HUDFPS>();
			new GameObject("SceneEntryPoint").AddComponent<SceneEntryPoint>();
		}

		public static void Start()
		{
			Install();
			SceneManager.LoadScene(Main);
			Engine.Step(0f);
		}
	}
}
