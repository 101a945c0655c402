// Stand-in for NGUI's SpringPanel (library not available): moves a panel to a target local position
// over frames, shifting the clip offset the other way so the clip stays in place; at the target it
// disables itself and calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		float delta = Time.deltaTime;
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after;
		bool done;
		if (strength <= 0f)
		{
			after = target;
			done = true;
		}
		else
		{
			float factor = 1f - Mathf.Exp(-strength * delta);
			after = before + (target - before) * factor;
			done = (target - after).sqrMagnitude < 0.01f;
			if (done) after = target;
		}
		Move(after - before);
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				current = this;
				onFinished();
				current = null;
			}
		}
	}

	void Move(Vector3 offset)
	{
		transform.localPosition = transform.localPosition + offset;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			panel.clipOffset = co;
		}
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars();
	}

	/// <summary>Starts (or retargets) the spring on the object; no strength means a jump on the next frame.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
