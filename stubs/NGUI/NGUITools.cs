// Stand-in for NGUI's NGUITools (library not available): helpers to create, activate, find and
// destroy UI objects, set widget depths and fit colliders to widgets.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Activates or deactivates the object; widgets under an activated object are marked changed.</summary>
	public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go == null) return;
		go.SetActive(state);
		if (state)
		{
			UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0; i < widgets.Length; ++i) widgets[i].MarkAsChanged();
		}
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null && go.activeSelf != state) go.SetActive(state);
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	/// <summary>A new empty object under the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab (its name ends in "(Clone)") under the parent, at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		Attach(parent, go);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		T widget = AddChild<T>(go);
		widget.depth = depth;
		return widget;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName, int depth)
	{
		UISprite sprite = AddWidget<UISprite>(go, depth);
		sprite.type = UIBasicSprite.Type.Simple;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A box collider on the object, fitted to the widgets under it.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		UpdateWidgetCollider(box);
		return box;
	}

	public static void UpdateWidgetCollider(GameObject go)
	{
		if (go == null) return;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null) UpdateWidgetCollider(box);
	}

	public static void UpdateWidgetCollider(BoxCollider box)
	{
		Transform t = box.transform;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}

	/// <summary>Adds to the depth of every widget and panel under the object; 1 when a panel was changed, 2 when only widgets.</summary>
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		if (go == null) return 0;
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
		for (int i = 0; i < panels.Length; ++i) panels[i].depth = panels[i].depth + adjustment;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; ++i) widgets[i].depth = widgets[i].depth + adjustment;
		if (panels.Length > 0) return 1;
		return widgets.Length > 0 ? 2 : 0;
	}

	/// <summary>One more than the highest widget depth under the object (0 when there are none).</summary>
	public static int CalculateNextDepth(GameObject go)
	{
		if (go == null) return 0;
		int depth = -1;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i) depth = Mathf.Max(depth, widgets[i].depth);
		return depth + 1;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}

	/// <summary>Unparents a game object (so layouts drop it at once) and destroys it.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj == null) return;
		Object.DestroyImmediate(obj);
	}

	/// <summary>World corners of the container's widget or panel; without one, the screen around the UI root.</summary>
	internal static Vector3[] GetContainerCorners(GameObject container, GameObject self)
	{
		UIRect rect = container != null ? container.GetComponent<UIRect>() : null;
		if (rect != null) return rect.worldCorners;
		Transform space = null;
		if (container != null) space = container.transform;
		else
		{
			UIRoot root = FindInParents<UIRoot>(self);
			if (root != null) space = root.transform;
		}
		float hw = Screen.width * 0.5f;
		float hh = Screen.height * 0.5f;
		Vector3[] c = new Vector3[]
		{
			new Vector3(-hw, -hh, 0f),
			new Vector3(-hw, hh, 0f),
			new Vector3(hw, hh, 0f),
			new Vector3(hw, -hh, 0f),
		};
		if (space != null) for (int i = 0; i < 4; ++i) c[i] = space.TransformPoint(c[i]);
		return c;
	}
}
