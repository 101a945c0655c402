using UnityEngine;

/// <summary>
/// Counts the clicks during a tutorial stage that hit no GUI object (nothing, or only the
/// fall-through), and the misses reported to it; drags do not count.
/// </summary>
public class TutorialMissClickCounter : MonoBehaviour, IMissClickable
{
	public int Count { get; private set; }

	public void Clear()
	{
		Count = 0;
	}

	public void OnMissClick(bool isDraging)
	{
		if (!isDraging)
		{
			Count++;
		}
	}

	void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			GameObject hovered = UICamera.hoveredObject;
			if (hovered == null || hovered == UICamera.fallThrough)
			{
				OnMissClick(false);
			}
		}
	}
}
