// The start: builds scene "ngui", runs frames in real time and takes commands on stdin:
//   click <object path>        sends the click that NGUI's camera would send to that object
//   type <object path> <text>  sets the text of the input on that object
//   wait <seconds>             runs frames for that long
//   pause / resume             the device sends the game to the background / brings it back
//   slide <path> <0..1>        drags the slider on that object to the value
//   screen                     prints the active objects of the GUI with their label texts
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
				default:
					Console.WriteLine("commands: click <path>, type <path> <text>, wait <seconds>, screen, quit");
					break;
			}
			return true;
		}

		public static bool Click(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null)
				return false;
			UICamera.Notify(go, "OnPress", true);
			UICamera.Notify(go, "OnPress", false);
			UICamera.Notify(go, "OnClick", null);
			return true;
		}

		public static bool Type(string path, string text)
		{
			GameObject go = GameObject.Find(path);
			UIInput input = go != null ? go.GetComponent<UIInput>() : null;
			if (input == null)
				return false;
			input.value = text;
			return true;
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
