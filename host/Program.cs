// The start: builds scene "ngui", runs frames in real time and takes commands on stdin:
//   click <object path>        sends the click that NGUI's camera would send to that object
//                              (a path segment Name[n] picks the n-th active child of that name, from 0)
//   type <object path> <text>  sets the text of the input on that object
//   wait <seconds>             runs frames for that long
//   pause / resume             the device sends the game to the background / brings it back
//   slide <path> <0..1>        drags the slider on that object to the value
//   screen                     prints the active objects of the GUI with their label texts
//   world                      prints the map's objects (under "gameObjects") with their item ids, their
//                              positions on the screen and in the world, and whether a tap reaches them
//   tap <object path or name>  does what a finger does on the map: presses the mouse at the object's point
//                              on the screen (Camera.main), runs frames, releases it; "tap <item id>" taps
//                              that map item's object, "tap <x> <y>" a screen point
//   drag <x> <y> <x2> <y2>     presses at the first screen point, moves to the second over frames, releases
//   scroll <notches>           turns the mouse wheel (positive: towards the map) for one frame, runs frames
//   gui [text]                 one immediate-mode GUI pass (OnGUI): prints the buttons and tabs drawn; the one
//                              with that text takes the click
//   quit
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		const float MaxFrame = 0.1f;
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double last;

		public static int Main(string[] args)
		{
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true };
			reader.Start();

			Scene.Start();
			last = clock.Elapsed.TotalSeconds;
			while (!Engine.QuitRequested)
			{
				if (lines.TryTake(out string line, 15))
				{
					if (!Command(line))
						break;
				}
				else if (lines.IsCompleted)
					break;
				Frame();
			}
			Engine.Quit();
			return 0;
		}

		static void Frame()
		{
			double now = clock.Elapsed.TotalSeconds;
			Engine.Step((float)Math.Min(now - last, MaxFrame));
			last = now;
		}

		public static void Run(double seconds)
		{
			double end = clock.Elapsed.TotalSeconds + seconds;
			while (clock.Elapsed.TotalSeconds < end && !Engine.QuitRequested)
			{
				Thread.Sleep(15);
				Frame();
			}
		}

		static bool Command(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return true;
			switch (parts[0])
			{
				case "quit":
					return false;
				case "wait":
					Run(parts.Length > 1 ? double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1);
					break;
				case "pause":
				case "resume":
					Engine.Pause(parts[0] == "pause");
					break;
				case "slide":
					UISlider slider = parts.Length > 2 ? GameObject.Find(parts[1])?.GetComponent<UISlider>() : null;
					if (slider == null)
						Console.WriteLine("no slider at " + (parts.Length > 1 ? parts[1] : ""));
					else
						slider.value = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
					break;
				case "screen":
					Console.WriteLine(Screen());
					break;
				case "click":
					if (parts.Length > 1 && !Click(parts[1]))
						Console.WriteLine("no active object " + parts[1]);
					break;
				case "type":
					if (parts.Length > 1 && !Type(parts[1], parts.Length > 2 ? parts[2] : ""))
						Console.WriteLine("no input at " + parts[1]);
					break;
				case "world":
					Console.WriteLine(World());
					break;
				case "gui":
					foreach (string control in Engine.OnGUI(parts.Length > 1 ? line.Trim().Substring(3).Trim() : null))
						Console.WriteLine(control);
					Console.WriteLine();
					break;
				case "tap":
					if (parts.Length > 1 && !Tap(parts.Length > 2 ? parts[1] + " " + parts[2] : parts[1]))
						Console.WriteLine("nothing to tap at " + line.Trim().Substring(3).Trim());
					break;
				case "scroll":
					Input.SetAxis("Mouse ScrollWheel", parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
					Run(0.5);
					break;
				case "drag":
					float[] p = Numbers(line.Trim().Substring(4));
					if (p == null || p.Length != 4)
						Console.WriteLine("drag <x> <y> <x2> <y2>");
					else
						Drag(new Vector3(p[0], p[1]), new Vector3(p[2], p[3]));
					break;
				default:
					Console.WriteLine("commands: click <path>, type <path> <text>, wait <seconds>, screen, world, tap <object or x y>, drag <x> <y> <x2> <y2>, quit");
					break;
			}
			return true;
		}

		public static bool Click(string path)
		{
			GameObject go = Find(path);
			if (go == null)
				return false;
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
			// A uGUI button takes the pointer's click.
			UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
			if (button != null)
				button.Press();
			// A uGUI toggle turns over on the click.
			UnityEngine.UI.Toggle toggle = go.GetComponent<UnityEngine.UI.Toggle>();
			if (toggle != null && toggle.gameObject.activeInHierarchy && toggle.interactable)
				toggle.isOn = !toggle.isOn;
			return true;
		}

		static GameObject Find(string path)
		{
			if (path.IndexOf('[') < 0)
				return GameObject.Find(path);
			string[] parts = path.Split('/');
			GameObject root = GameObject.Find(parts[0]);
			Transform t = root != null ? root.transform : null;
			for (int i = 1; i < parts.Length && t != null; i++)
			{
				string name = parts[i];
				int n = 0, bracket = name.IndexOf('[');
				if (bracket >= 0)
				{
					n = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
					name = name.Substring(0, bracket);
				}
				Transform next = null;
				foreach (Transform child in t)
					if (child.name == name && child.gameObject.activeInHierarchy && n-- == 0)
					{
						next = child;
						break;
					}
				t = next;
			}
			return t != null ? t.gameObject : null;
		}

		public static bool Type(string path, string text)
		{
			GameObject go = GameObject.Find(path);
			UnityEngine.UI.InputField field = go != null ? go.GetComponent<UnityEngine.UI.InputField>() : null;
			if (field != null)
			{
				field.text = text;
				return true;
			}
			UIInput input = go != null ? go.GetComponent<UIInput>() : null;
			if (input == null)
				return false;
			input.value = text;
			return true;
		}

		const string MapRoot = "gameObjects";

		static float[] Numbers(string text)
		{
			string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			var values = new float[words.Length];
			for (int i = 0; i < words.Length; i++)
				if (!float.TryParse(words[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i]))
					return null;
			return values;
		}

		// A map object by its path, else the first object under the map root with that name.
		static GameObject MapObject(string pathOrName)
		{
			GameObject go = GameObject.Find(pathOrName);
			if (go != null)
				return go;
			GameObject root = GameObject.Find(MapRoot);
			if (root == null)
				return null;
			foreach (Transform child in root.transform)
				if (child.gameObject.activeInHierarchy && child.name == pathOrName)
					return child.gameObject;
			return null;
		}

		static IObjectView[] Views()
		{
			IServiceContainer container = Locator.MainEntry != null ? Locator.MainEntry.Container : null;
			IMapView map = container != null && container.IsRegistred<IMapView>() ? container.Use<IMapView>() : null;
			return map != null ? map.GetViews<IObjectView>() : new IObjectView[0];
		}

		static GameObject ItemObject(int itemId)
		{
			foreach (IObjectView view in Views())
				if (view.Model != null && view.Model.ItemId == itemId)
					return view.CurrentInstance;
			return null;
		}

		// Where a finger would touch the object: the middle of its collider, else its position.
		static Vector3 Target(GameObject go)
		{
			Collider collider = go.GetComponentInChildren<Collider>();
			return collider != null ? collider.bounds.center : go.transform.position;
		}

		public static bool Tap(string target)
		{
			Vector3 point;
			float[] xy = Numbers(target);
			if (xy != null && xy.Length == 2)
				point = new Vector3(xy[0], xy[1]);
			else
			{
				GameObject go = xy != null && xy.Length == 1 ? ItemObject((int)xy[0]) : MapObject(target);
				if (go == null || Camera.main == null)
					return false;
				point = Camera.main.WorldToScreenPoint(Target(go));
				if (point.z <= 0f)
					return false;
				point.z = 0f;
			}
			Input.SetMouse(point, 0, true);
			Run(0.1);
			Input.SetMouse(point, 0, false);
			Run(0.1);
			return true;
		}

		public static void Drag(Vector3 from, Vector3 to)
		{
			const int steps = 10;
			Input.SetMouse(from, 0, true);
			Run(0.05);
			for (int i = 1; i <= steps; i++)
			{
				Input.SetMouse(Vector3.Lerp(from, to, (float)i / steps), 0, true);
				Run(0.05);
			}
			Input.SetMouse(to, 0, false);
			Run(0.1);
		}

		// The map's objects, one a line: name, item id, screen point, world position, "clickable" when a tap
		// reaches it.
		public static string World()
		{
			var text = new StringBuilder();
			GameObject root = GameObject.Find(MapRoot);
			Camera camera = Camera.main;
			IObjectView[] views = Views();
			if (root != null)
				foreach (Transform child in root.transform)
				{
					if (!child.gameObject.activeInHierarchy)
						continue;
					// What is drawn: an object whose models are all hidden is left out.
					if (child.GetComponentInChildren<Renderer>() == null && child.GetComponentInChildren<Renderer>(true) != null)
						continue;
					Vector3 at = Target(child.gameObject);
					text.Append(child.name);
					IObjectView view = Array.Find(views, v => v.CurrentInstance == child.gameObject);
					if (view != null && view.Model != null)
						text.Append(" item ").Append(view.Model.ItemId);
					if (camera != null)
					{
						Vector3 s = camera.WorldToScreenPoint(at);
						text.Append(" screen ").Append(Point(s.x)).Append(' ').Append(Point(s.y));
					}
					text.Append(" world ").Append(Point(at.x)).Append(' ').Append(Point(at.y)).Append(' ').Append(Point(at.z));
					if (child.GetComponentInChildren<Clickable>() != null && child.GetComponentInChildren<Collider>() != null)
						text.Append(" clickable");
					text.AppendLine();
				}
			return text.ToString();
		}

		static string Point(float v)
		{
			return v.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
		}

		// The renderer's stand-in: the active GUI tree, one object a line, with the text of its label.
		public static string Screen()
		{
			var text = new StringBuilder();
			GuiManager gui = UnityEngine.Object.FindObjectOfType<GuiManager>();
			if (gui != null)
				Print(gui.transform.root, 0, text);
			if (Scene.NativeDialog != null)
				text.Append("NativeDialog: ").AppendLine(Scene.NativeDialog.Replace("\n", "\\n"));
			return text.ToString();
		}

		static void Print(Transform t, int depth, StringBuilder text)
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			text.Append(' ', depth * 2).Append(t.name);
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled)
				text.Append(": \"").Append((label.text ?? "").Replace("\n", "\\n")).Append('"');
			UnityEngine.UI.Text uguiText = t.GetComponent<UnityEngine.UI.Text>();
			if (uguiText != null && uguiText.enabled)
				text.Append(": \"").Append((uguiText.text ?? "").Replace("\n", "\\n")).Append('"');
			UIProgressBar bar = t.GetComponent<UIProgressBar>();
			if (bar != null)
				text.Append(" [").Append(bar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
			UIToggle toggle = t.GetComponent<UIToggle>();
			if (toggle != null)
				text.Append(toggle.value ? " [on]" : " [off]");
			text.AppendLine();
			foreach (Transform child in t)
				Print(child, depth + 1, text);
		}
	}
}
