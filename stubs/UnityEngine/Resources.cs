// Stand-in for UnityEngine's Resources and asset types (engine not available). Resources.Load reads
// <root>/Assets/Resources/<path>.* where <root> is the env var UNITY_PROJECT_ROOT, else the first folder
// holding both Assets/ and src/ walking up from the current directory, then from AppContext.BaseDirectory.
// A text file gives a TextAsset; a prefab that no file holds is a blank GameObject named after the last
// path segment; textures, sprites, audio clips, materials and the like are blank placeholders.
// A prefab file (<name>.prefab) holds, in place of the engine's serialized prefab, the components by type
// name and the named children: {"components": ["Type", ...], "children": {"Name": {...}}}; "active": false
// starts a child inactive; "fields" sets serialized fields of those components to the objects at child paths
// ({"mField": "Child/Path"}, a list: [...]). Resources.PrefabBuilder, set by the host, may add wiring that a
// file can't hold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string root;

		/// <summary>Set by the host: fills a blank prefab (its path, its object) as the prefab file would.</summary>
		public static Action<string, GameObject> PrefabBuilder;

		static readonly HashSet<string> textExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".yml", ".fnt", ".js", ".md", ".ini", ".cfg", ""
		};

		public static string ProjectRoot
		{
			get
			{
				if (root != null) return root;
				string env = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
				if (!string.IsNullOrEmpty(env)) return root = Path.GetFullPath(env);
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && Directory.Exists(Path.Combine(d.FullName, "src")))
							return root = d.FullName;
				return root = Directory.GetCurrentDirectory();
			}
		}

		// Path segments match case-insensitively when no exact match exists, as on the engine's case-blind file systems.
		static string FindFile(string path)
		{
			string folder = Path.Combine(ProjectRoot, "Assets", "Resources");
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(folder)) return null;
				string next = Path.Combine(folder, parts[i]);
				if (!Directory.Exists(next))
					foreach (string d in Directory.GetDirectories(folder))
						if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				folder = next;
			}
			if (!Directory.Exists(folder)) return null;
			string stem = parts[parts.Length - 1];
			string match = null;
			bool exact = false;
			foreach (string f in Directory.GetFiles(folder))
			{
				string n = Path.GetFileName(f);
				if (n.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
				string fs = Path.GetFileNameWithoutExtension(n);
				bool isExact = fs == stem;
				if (!isExact && !string.Equals(fs, stem, StringComparison.OrdinalIgnoreCase)) continue;
				if (match == null || (isExact && !exact) || (isExact == exact && textExtensions.Contains(Path.GetExtension(n))))
				{
					match = f;
					exact = isExact;
				}
			}
			return match;
		}

		internal static void ClearCache() { loaded.Clear(); }

		internal static IEnumerable<Object> LoadedAssets()
		{
			foreach (Object o in new List<Object>(loaded.Values))
				if (o) yield return o;
		}

		static string LastSegment(string path)
		{
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string key = systemTypeInstance.FullName + "|" + path;
			Object cached;
			if (loaded.TryGetValue(key, out cached) && cached) return cached;
			Object result = Create(path, systemTypeInstance);
			if (result != null) loaded[key] = result;
			return result;
		}

		static Object Create(string path, Type type)
		{
			string file = FindFile(path);
			string name = LastSegment(path);
			if (file != null)
			{
				string ext = Path.GetExtension(file);
				if (textExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset)))
				{
					byte[] bytes = File.ReadAllBytes(file);
					return new TextAsset(bytes) { name = name };
				}
				if (typeof(Texture).IsAssignableFrom(type) || type == typeof(Object))
				{
					if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
					{
						Texture2D tex = new Texture2D(2, 2) { name = name };
						tex.LoadImage(File.ReadAllBytes(file));
						return tex;
					}
				}
			}
			if (type == typeof(TextAsset)) return null;
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, false);
				Engine.MarkAsset(prefab);
				if (file != null && Path.GetExtension(file) == ".prefab")
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
						BuildPrefab(prefab, doc.RootElement);
				PrefabBuilder?.Invoke(path, prefab);
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && !type.IsAbstract)
					return prefab.AddComponent(type);
				if (type == typeof(Transform)) return prefab.transform;
				return prefab;
			}
			if (type.IsAbstract && type != typeof(Texture)) return null;
			// Textures, sprites, audio clips, materials, fonts, shaders: blank placeholders.
			Object placeholder;
			if (type == typeof(Texture) || type == typeof(Texture2D)) placeholder = new Texture2D(2, 2);
			else if (type == typeof(Material)) placeholder = new Material(Shader.Find("Standard"));
			else if (type == typeof(RenderTexture)) placeholder = new RenderTexture(2, 2, 0);
			else placeholder = (Object)Activator.CreateInstance(type, true);
			placeholder.name = name;
			return placeholder;
		}

		static void BuildPrefab(GameObject go, JsonElement spec)
		{
			JsonElement part;
			if (spec.TryGetProperty("children", out part))
				foreach (JsonProperty child in part.EnumerateObject())
				{
					GameObject childObject = new GameObject(child.Name, false);
					childObject.transform.AttachTo(go.transform);
					Engine.MarkAsset(childObject);
					BuildPrefab(childObject, child.Value);
					JsonElement active;
					if (child.Value.TryGetProperty("active", out active) && active.ValueKind == JsonValueKind.False)
						childObject.SetActive(false);
				}
			if (spec.TryGetProperty("components", out part))
				foreach (JsonElement typeName in part.EnumerateArray())
				{
					Type componentType = FindType(typeName.GetString());
					if (componentType == null) throw new TypeLoadException("Prefab " + go.name + ": no component type " + typeName.GetString());
					if (!spec.TryGetProperty("fields", out JsonElement fields))
					{
						// A renderer's art is missing: it draws with one blank material.
						if (go.AddComponent(componentType) is Renderer renderer)
							renderer.sharedMaterial = new Material(Shader.Find("Standard"));
						continue;
					}
					// The prefab's wiring: serialized fields set to the objects at child paths, the rest blank.
					Component c = go.CreateComponent(componentType, false);
					foreach (JsonProperty field in fields.EnumerateObject())
						SetField(c, field.Name, field.Value);
					Engine.WireBlankFields(c, 0);
					Engine.Refresh(go);
				}
			// "events": {"Component.listField": "Component.method"}: an event delegate to a method of a component
			// of the same object, added to a delegate list of another (NGUI's onClick, onChange); the list's
			// component may be a child's ("Child/Path/Component.listField").
			if (spec.TryGetProperty("events", out part))
				foreach (JsonProperty e in part.EnumerateObject())
				{
					string[] source = e.Name.Split('.'), target = e.Value.GetString().Split('.');
					int slash = source[0].LastIndexOf('/');
					GameObject owner = slash < 0 ? go : go.transform.Find(source[0].Substring(0, slash)).gameObject;
					Component from = owner.GetComponent(FindType(source[0].Substring(slash + 1))), to = go.GetComponent(FindType(target[0]));
					var list = (System.Collections.IList)from.GetType().GetField(source[1]).GetValue(from);
					list.Add(Activator.CreateInstance(list.GetType().GetGenericArguments()[0], to, target[1]));
				}
		}

		static void SetField(Component c, string name, JsonElement value)
		{
			System.Reflection.FieldInfo f = null;
			for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
				f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f == null) return;
			if (value.ValueKind == JsonValueKind.Array)
			{
				var list = new List<Transform>();
				foreach (JsonElement path in value.EnumerateArray())
					list.Add(c.transform.Find(path.GetString()));
				bool generic = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
				Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : generic ? f.FieldType.GetGenericArguments()[0] : typeof(Transform);
				if (element == typeof(Transform))
				{
					f.SetValue(c, f.FieldType.IsArray ? list.ToArray() : list);
					return;
				}
				// An array of components (or objects) of the children at those paths.
				Array items = Array.CreateInstance(element, list.Count);
				for (int i = 0; i < list.Count; i++)
					items.SetValue(element == typeof(GameObject) ? list[i].gameObject : list[i].GetComponent(element) ?? list[i].gameObject.AddComponent(element), i);
				f.SetValue(c, generic ? Activator.CreateInstance(f.FieldType, items) : items);
				return;
			}
			Transform target = c.transform.Find(value.GetString());
			// A field typed Object that a prefab fills holds a prefab: its GameObject.
			if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(Object)) f.SetValue(c, target.gameObject);
			else if (f.FieldType == typeof(Transform)) f.SetValue(c, target);
			else f.SetValue(c, target.GetComponent(f.FieldType) ?? target.gameObject.AddComponent(f.FieldType));
		}

		// A type by its full name; the engine's own by their short name.
		static Type FindType(string name)
		{
			Type engineType = typeof(Component).Assembly.GetType("UnityEngine." + name, false);
			if (engineType != null) return engineType;
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = assembly.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.FindAll(type, true).ToArray(); }

		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.FindAll(typeof(T), true).ConvertAll(o => (T)o).ToArray(); }

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var pair in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(pair.Value, assetToUnload)) loaded.Remove(pair.Key);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this("") { }

		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }

		internal TextAsset(byte[] bytes) { data = bytes; }

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels;
		byte[] encoded;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Reads the size from a PNG or JPEG header; the pixels stay blank (no decoder here).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			int w = 0, h = 0;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length)
				{
					if (data[i] != 0xFF) { i++; continue; }
					byte marker = data[i + 1];
					int len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (data[i + 5] << 8) | data[i + 6];
						w = (data[i + 7] << 8) | data[i + 8];
						break;
					}
					i += 2 + len;
				}
			}
			if (w <= 0 || h <= 0) return false;
			width = w;
			height = h;
			pixels = new Color32[w * h];
			encoded = (byte[])data.Clone();
			return true;
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors != null && colors.Length == pixels.Length) Array.Copy(colors, pixels, colors.Length);
		}

		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { encoded = null; }

		public void Compress(bool highQuality) { }

		// Returns the image it was loaded from; a texture built from pixels has no encoder here.
		public byte[] EncodeToPNG() { return encoded != null ? (byte[])encoded.Clone() : new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		// The render target that ReadPixels reads from (null: the screen); no renderer draws here.
		public static RenderTexture active { get; set; }

		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }

		public static void ReleaseTemporary(RenderTexture texture) { }
	}

	public enum TextureFormat { RGBA32 }

	// The renderer's copy between textures: no renderer here, so nothing is drawn.
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
		// The clip's events: at its time each calls the method of that name on the animated object.
		public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static Shader Find(string name) { return new Shader { name = name }; }

		public static void SetGlobalColor(string propertyName, Color color) { globals[propertyName] = color; }

		public static void SetGlobalFloat(string propertyName, float value) { globals[propertyName] = value; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			renderQueue = source.renderQueue;
			foreach (var p in source.properties) properties[p.Key] = p.Value;
			name = source.name;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
		Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) && v is Color c ? c : Color.white; }
		public void SetVector(string propertyName, Vector4 value) { properties[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
		public Texture GetTexture(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? v as Texture : null; }
		public bool SetPass(int pass) { return true; }

		internal override Object ShallowCopy() { return new Material(this); }
	}

	public sealed class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetColor(string name, Color value) { values[name] = value; }
		public void SetVector(string name, Vector4 value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public void Clear() { values.Clear(); }

		internal void CopyTo(MaterialPropertyBlock other)
		{
			other.values.Clear();
			foreach (var p in values) other.values[p.Key] = p.Value;
		}
	}

	public class Font : Object
	{
		public Material material { get; set; }

		public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font { name = fontname }; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		// Only vertices are kept (no triangles), so there are no normals to compute.
		public void RecalculateNormals() { }
	}

	public class AssetBundle : Object
	{
		public Object Load(string name) { return Resources.Load(name); }

		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
