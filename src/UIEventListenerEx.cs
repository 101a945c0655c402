using UnityEngine;

/// <summary>
/// Adds zoom events to an object: a scroll over it zooms by the scroll amount (start, zoom, end).
/// </summary>
public class UIEventListenerEx : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public delegate void FloatDelegate(GameObject go, float delta);

	public event VoidDelegate OnZoomStart;

	public event FloatDelegate OnZoom;

	public event VoidDelegate OnZoomEnd;

	public static UIEventListenerEx Get(GameObject go)
	{
		UIEventListenerEx listener = go.GetComponent<UIEventListenerEx>();
		return listener != null ? listener : go.AddComponent<UIEventListenerEx>();
	}

	private void OnScroll(float delta)
	{
		if (!enabled)
		{
			return;
		}
		if (OnZoomStart != null)
		{
			OnZoomStart(gameObject);
		}
		if (OnZoom != null)
		{
			OnZoom(gameObject, delta);
		}
		if (OnZoomEnd != null)
		{
			OnZoomEnd(gameObject);
		}
	}
}
