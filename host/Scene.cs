// The host's part of the engine: builds the objects that the scene files of the Unity project would hold.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Scene
	{
		// Main scene "ngui": the map's camera, the entry point, the GUI root and the two debug widgets that
		// PrepareMainSceneTask finds, and the sky with its day and night.
		public const string Main = "ngui";
		// The battle scene: its camera, the dragons' preview camera, the GUI root and the two debug widgets that PrepareBattleSceneTask finds.
		public const string Battle = "Arena01";

		public static void Install()
		{
			SceneManager.SceneBuilder = Build;
			AndroidJavaObject.Device = Device;
			Resources.PrefabBuilder = Prefabs.Build;
		}

		/// <summary>The device's native dialog on the screen (its texts), or null.</summary>
		public static string NativeDialog;

		// The device's plugins: the Play Games plugin answers a friends query with the local user's
		// friend (SOCIAL_TEST_FRIEND_ID / SOCIAL_TEST_FRIEND_NAME) and an invitation as sent, as it
		// would through its receiver; a native dialog is kept for the screen.
		static object Device(string cls, string method, object[] args)
		{
			if (cls.EndsWith("DialogViewer") && method.StartsWith("Show"))
			{
				NativeDialog = string.Join(" | ", System.Array.ConvertAll(args ?? new object[0], a => a as string ?? ""));
				return true;
			}
			// The Play Games invitation screen: the user sends it.
			if (method == "inviteFriend")
			{
				GooglePlusReceiver.Instance.onInviteFriendComplete(args[0] as string);
				return true;
			}
			// The picture plugin saves the player's picture (the Play Games avatar) to the given file and
			// marks it saved in the preferences the game reads.
			if (method == "savePictureFromResources")
			{
				System.IO.File.Copy(new System.Uri(args[0] as string).LocalPath, args[1] as string, true);
				PlayerPrefs.SetInt("ProfilePictureSaved", 1);
				return null;
			}
			if (method == "queryFriends")
			{
				string id = Setting("SOCIAL_TEST_FRIEND_ID", "100000000000002");
				GooglePlusReceiver.Instance.OnFriendsReceived("{\"" + id + "\":{\"id\":\"" + id + "\",\"first_name\":\"" + Setting("SOCIAL_TEST_FRIEND_NAME", "Friend") + "\",\"last_name\":\"\"}}");
				return true;
			}
			// The plugin's queue of gifts received through Play Games: none.
			if (method == "getGiftSendersId")
				return "";
			return null;
		}

		static string Setting(string name, string fallback)
		{
			string value = System.Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static void Build(string name)
		{
			if (name == Battle)
			{
				var arenaCamera = new GameObject("Main Camera") { tag = "MainCamera" };
				arenaCamera.AddComponent<Camera>();
				arenaCamera.AddComponent<ArcMover>();
				var preview = new GameObject("DragonPreviewCamera");
				preview.AddComponent<Camera>();
				preview.AddComponent<DragonPreviewCamera>();
				var gui = new GameObject("GuiManager");
				gui.AddComponent<Camera>();
				gui.AddComponent<GuiManager>();
				new GameObject("SimpleLineChart").AddComponent<SimpleLineChart>();
				new GameObject("HUDFPS").AddComponent<HUDFPS>();
				return;
			}
			if (name != Main)
				return;
			var camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<ArcMover>();
			// The dragon screen hides the dragons inside the camera's collider.
			camera.AddComponent<BoxCollider>();
			// The scene's camera looks down on the map at 45 degrees; the plane mover keeps that tilt.
			camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
			new GameObject("GuiManager").AddComponent<GuiManager>();
			new GameObject("SimpleLineChart").AddComponent<SimpleLineChart>();
			new GameObject("HUDFPS").AddComponent<HUDFPS>();
			new GameObject("SceneEntryPoint").AddComponent<SceneEntryPoint>();
			Sky();
		}

		// One day of the sky's clip, in seconds: morning, day, sunset and night a quarter each.
		const float Day = 60f;

		// The sky: DayColor and DayNightManager, whose sky material (a blank one) its clip's events swap
		// through the day, and one point where the night's effect (blank art) stands from the night's
		// beginning to the next day's. The clip plays from the start and loops.
		static void Sky()
		{
			var sky = new GameObject("Sky");
			sky.AddComponent<DayColor>();
			var manager = sky.AddComponent<DayNightManager>();
			manager.m_SkyMaterial.sharedMaterial = new Material(Shader.Find("Standard"));
			var point = new GameObject("NightEffectPoint");
			point.transform.SetParent(sky.transform, false);
			manager.NightEffectPoints = new[] { point };
			var clip = new AnimationClip { name = "DayNight", length = Day };
			clip.events = new[]
			{
				new AnimationEvent { functionName = "m_DayBegin", time = 0f },
				new AnimationEvent { functionName = "m_Morning", time = 0f },
				new AnimationEvent { functionName = "m_Day", time = Day / 4 },
				new AnimationEvent { functionName = "m_Sunset", time = Day / 2 },
				new AnimationEvent { functionName = "m_Nightt", time = Day * 3 / 4 },
				new AnimationEvent { functionName = "m_NightBegin", time = Day * 3 / 4 },
			};
			var animation = sky.AddComponent<Animation>();
			animation.clip = clip;
			animation.Play();
			animation[clip.name].wrapMode = WrapMode.Loop;
		}

		public static void Start()
		{
			Install();
			SceneManager.LoadScene(Main);
			Engine.Step(0f);
		}
	}
}
