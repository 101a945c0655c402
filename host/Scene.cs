// The host's part of the engine: builds the objects that the scene files of the Unity project would hold.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Scene
	{
		// Main scene "ngui": the map's camera, the entry point, the GUI root and the two debug widgets that
		// PrepareMainSceneTask finds.
		public const string Main = "ngui";

		public static void Install()
		{
			SceneManager.SceneBuilder = Build;
			AndroidJavaObject.Device = Device;
		}

		/// <summary>The device's native dialog on the screen (its texts), or null.</summary>
		public static string NativeDialog;

		// The device's plugins: the Play Games plugin answers a friends query with the local user's
		// friends (none), as it would through its receiver; a native dialog is kept for the screen.
		static object Device(string cls, string method, object[] args)
		{
			if (cls.EndsWith("DialogViewer") && method.StartsWith("Show"))
			{
				NativeDialog = string.Join(" | ", System.Array.ConvertAll(args ?? new object[0], a => a as string ?? ""));
				return true;
			}
			if (method == "queryFriends")
			{
				GooglePlusReceiver.Instance.OnFriendsReceived("{}");
				return true;
			}
			return null;
		}

		public static void Build(string name)
		{
			if (name != Main)
				return;
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<ArcMover>();
			// The scene's camera looks down on the map at 45 degrees; the plane mover keeps that tilt.
			camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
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
