// Stand-in for UnityEngine's built-in components (engine not available): Camera with real projection
// maths, renderers and materials (kept values, no drawing), colliders with Physics raycasts against their
// bounds, Rigidbody, Animation (clips and states with times), particles, audio, text meshes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// A perspective camera looking down its local +z axis, sized to the screen or its target texture.
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in Engine.FindAll(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					// When no enabled camera is tagged MainCamera, this stub falls back to the
					// first enabled camera it finds, unlike Unity, which returns null.
					if (first == null) first = c;
				}
				return first;
			}
		}

		public float fieldOfView { get; set; } = 60f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		float aspect { get { Rect r = PixelRect(); return r.height > 0f ? r.width / r.height : 1f; } }

		Rect PixelRect()
		{
			float w = targetTexture != null ? targetTexture.width : Screen.width;
			float h = targetTexture != null ? targetTexture.height : Screen.height;
			return new Rect(rect.x * w, rect.y * h, Math.Max(1f, rect.width * w), Math.Max(1f, rect.height * h));
		}

		float HalfHeightAt(float distance) { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance; }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float h = HalfHeightAt(local.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (h * aspect) * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}

		Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeightAt(position.z);
			return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z));
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = PixelRect();
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = PixelRect();
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			// The ray starts at the camera's own position here, while Unity starts it on the near
			// clipping plane.
			return new Ray(transform.position, far - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

	}

	public class Renderer : Component
	{
		Material[] materialsValue = new Material[0];
		MaterialPropertyBlock block;

		public bool enabled { get; set; } = true;

		// Reading material gives this renderer its own copy, as the engine does.
		public Material material
		{
			get
			{
				if (materialsValue.Length == 0) return null;
				if (!instanced)
				{
					materialsValue = Array.ConvertAll(materialsValue, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
					instanced = true;
				}
				return materialsValue[0];
			}
			set { materialsValue = new[] { value }; instanced = true; }
		}

		bool instanced;

		public Material[] materials
		{
			get { Material first = material; return (Material[])materialsValue.Clone(); }
			set { materialsValue = (Material[])(value ?? new Material[0]).Clone(); instanced = true; }
		}

		public Material sharedMaterial
		{
			get { return materialsValue.Length > 0 ? materialsValue[0] : null; }
			set { materialsValue = new[] { value }; instanced = false; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])materialsValue.Clone(); }
			set { materialsValue = (Material[])(value ?? new Material[0]).Clone(); instanced = false; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			block = new MaterialPropertyBlock();
			properties?.CopyTo(block);
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest) { block?.CopyTo(dest); }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = bounds;
			// Starting tmin at 0 lets a ray whose origin lies inside the bounds hit at distance 0,
			// unlike Unity, whose raycasts do not detect a collider containing the origin. The
			// test also runs against the axis-aligned world bounds, not the collider's own rotated
			// shape.
			float tmin = 0f, tmax = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			hit.colliderValue = this;
			hit.distance = tmin;
			hit.point = ray.GetPoint(tmin);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				Vector3 e = size * 0.5f;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = -5;

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Object o in Engine.FindAll(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit hit;
				if (c.Raycast(ray, maxDistance, out hit)) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
	}

	[Serializable]
	public class AnimationState
	{
		internal Animation owner;

		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	// Plays clips on the game clock: a state's time runs while it is enabled and stops at the clip's end
	// unless it loops.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == name) return s;
				return null;
			}
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState { owner = this, clip = clip, name = newName, wrapMode = WrapMode.Default });
		}

		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }

		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null && clip != null && clip.name == animation)
			{
				AddClip(clip, animation);
				s = this[animation];
			}
			if (s == null) return false;
			foreach (AnimationState o in states) o.enabled = false;
			s.enabled = true;
			s.weight = 1f;
			s.time = 0f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		/// <summary>
		/// Sample does nothing here, while Unity's Animation.Sample applies the current state of
		/// every enabled clip to the object at once.
		/// </summary>
		public void Sample() { }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		void Update()
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += Time.deltaTime * s.speed;
				// A looping state starts over at the clip's end, where its events run again.
				for (; s.wrapMode == WrapMode.Loop && s.length > 0f && s.time >= s.length; from = 0f)
				{
					RunEvents(s, from, s.length);
					s.time -= s.length;
				}
				RunEvents(s, from, s.time);
				if (s.time >= s.length && s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}

		void RunEvents(AnimationState s, float from, float to)
		{
			if (s.clip != null)
				foreach (AnimationEvent e in s.clip.events)
					if (e.time >= from && e.time < to)
						gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		/// <summary>
		/// withChildren is ignored here and in Stop(bool), while Unity also plays or stops the
		/// child particle systems when it is true.
		/// </summary>
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		// No audio device: playing only records the state.
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
		public Material material { get; set; }
	}

	public class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}
