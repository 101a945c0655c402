// Stand-in for UnityEngine's immediate-mode GUI, Gizmos and GL (engine not available). Nothing draws; OnGUI is
// sent only by Engine.OnGUI (a pass the host asks for), in which the button or toolbar tab with the pressed
// text reports the click; fields return what they were given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;

		internal GUILayoutOption(string kind, float value)
		{
			this.kind = kind;
			this.value = value;
		}
	}

	public class GUIContent
	{
		public static GUIContent none { get { return new GUIContent(""); } }

		public GUIContent() : this("") { }

		public GUIContent(string text) { this.text = text; }

		public string text { get; set; }
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyle() { }

		/// <summary>
		/// Only the font, font size, content offset and normal text colour are copied here, while
		/// Unity's copy constructor copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			font = other.font;
			fontSize = other.fontSize;
			contentOffset = other.contentOffset;
			normal.textColor = other.normal.textColor;
		}

		public Font font { get; set; }
		public int fontSize { get; set; }
		public Vector2 contentOffset { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();

		// Estimated from the font size: half an em per character, 1.2 em a line.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			string text = content?.text ?? "";
			int longest = 0, lines = 1, run = 0;
			foreach (char c in text)
			{
				if (c == '\n') { lines++; run = 0; continue; }
				run++;
				longest = Math.Max(longest, run);
			}
			return new Vector2(longest * size * 0.5f, lines * size * 1.2f);
		}
	}

	public static class GUI
	{
		static string pressed;
		static List<string> drawn;

		internal static void BeginPass(string press)
		{
			pressed = press;
			drawn = new List<string>();
		}

		internal static List<string> EndPass()
		{
			List<string> result = drawn ?? new List<string>();
			pressed = null;
			drawn = null;
			return result;
		}

		// A control drawn in the pass; true for the first one carrying the pressed text.
		internal static bool Control(string kind, string text)
		{
			if (drawn == null)
				return false;
			drawn.Add(kind + ": \"" + text + "\"");
			if (pressed == null || text != pressed)
				return false;
			pressed = null;
			return true;
		}

		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, GUIContent content) { }
		public static bool Button(Rect position, string text) { return Control("button", text); }
	}

	public static class GUILayout
	{
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Control("button", text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++)
				if (GUI.Control("tab", texts[i]))
					selected = i;
			return selected;
		}
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
	}

	public class TextEditor
	{
		public GUIContent content { get; set; } = new GUIContent();

		int selectStart, selectEnd;

		internal static string Clipboard { get; private set; } = "";

		public void SelectAll()
		{
			selectStart = 0;
			selectEnd = content.text?.Length ?? 0;
		}

		public void Copy()
		{
			string t = content.text ?? "";
			int a = Math.Min(selectStart, t.Length), b = Math.Min(selectEnd, t.Length);
			// The copied text stays in this static string, while Unity's TextEditor.Copy puts it
			// on the system clipboard.
			Clipboard = t.Substring(a, Math.Max(0, b - a));
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class GL
	{
		public const int LINES = 1;

		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex(Vector3 v) { }
		public static void LoadOrtho() { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
	}
}
