// Stand-in for NGUI's UICamera (library not available): the event source of the UI. There is no
// input here, so events come through Notify, which sends the NGUI message (OnClick, OnPress, ...)
// to the object, runs the static listeners and records the object as the hovered one.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static UICamera current;
	public static Camera currentCamera;
	public static GameObject hoveredObject;
	public static GameObject fallThrough;
	public static GameObject genericEventHandler;
	public static RaycastHit lastHit;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static int currentTouchID = -1;
	public static bool isDragging;

	public static VoidDelegate onClick;
	public static BoolDelegate onPress;
	public static BoolDelegate onHover;
	public static VectorDelegate onDrag;
	public static FloatDelegate onScroll;

	public LayerMask eventReceiverMask = -1;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	void Awake()
	{
		if (GetComponent<Camera>() == null) gameObject.AddComponent<Camera>();
		if (current == null) current = this;
		if (currentCamera == null) currentCamera = cachedCamera;
	}

	void OnDestroy()
	{
		if (current == this) current = null;
	}

	/// <summary>Sends the message to the object (or the fall-through object when null) and runs the
	/// matching static listener.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) go = fallThrough;
		if (go == null || !go.activeInHierarchy) return;

		switch (funcName)
		{
			case "OnClick":
				if (onClick != null) onClick(go);
				break;
			case "OnPress":
				if (onPress != null) onPress(go, (bool)obj);
				break;
			case "OnHover":
				if (onHover != null) onHover(go, (bool)obj);
				break;
			case "OnDrag":
				if (onDrag != null) onDrag(go, (Vector2)obj);
				break;
			case "OnScroll":
				if (onScroll != null) onScroll(go, (float)obj);
				break;
		}

		hoveredObject = go;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		if (genericEventHandler != null && genericEventHandler != go)
		{
			if (obj == null) genericEventHandler.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
			else genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
