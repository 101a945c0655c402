/*
 * While enabled, hides every object that enters this object's trigger collider. Objects on the
 * Island, GUI, TutorialGUI and 3DGUI layers are left alone, as are objects whose instance IDs were
 * passed to Enable. Each frame, hidden objects that no longer overlap are shown again and dropped
 * from the list, and Disable shows all that remain.
 */
using System.Collections.Generic;
using UnityEngine;
 
[RequireComponent(typeof(Rigidbody))]
public class CollisionDisabler : MonoBehaviour
{
	List<int> mExceptItem = new List<int>();
	List<GameObject> mDisabledGameObjects = new List<GameObject>();

	public void Enable(params int[] _exceptId)
	{
		enabled = true;
		// The exception list is replaced, not extended, on each call.
		mExceptItem = new List<int>(_exceptId);
	}

    public void Disable()
    {
		enabled = false;

		foreach (var go in mDisabledGameObjects)
		{
			if (go != null)
			{
				go.SetActive(true);
			}
		}

		mDisabledGameObjects.Clear();
	}

	void OnTriggerEnter(Collider _other)
	{
		// Unity still sends trigger messages to a disabled behaviour, so this check is what stops
		// hiding after Disable.
		if (!enabled)
		{
			return;
		}

		if (
				_other.gameObject.layer == LayerMask.NameToLayer("Island")
				|| _other.gameObject.layer == LayerMask.NameToLayer("GUI")
				|| _other.gameObject.layer == LayerMask.NameToLayer("TutorialGUI")
				|| _other.gameObject.layer == LayerMask.NameToLayer("3DGUI")
				|| mExceptItem.Contains(_other.gameObject.GetInstanceID())
			)
		{
			return;
		}

		_other.gameObject.SetActive(false);
		mDisabledGameObjects.Add(_other.gameObject);
	}

	void EnebleOutOfBoundsObjects()
	{
		var deleted = new LinkedList<GameObject>();

		foreach (var go in mDisabledGameObjects)
        {
			if (go != null)
			{
				// This takes the point on this collider's bounds nearest the object; if that point
				// lies outside the object's own bounds, the object is treated as out of range.
				// Destroyed objects compare equal to null and are dropped too.
				var cp = GetComponent<Collider>().ClosestPointOnBounds(go.transform.position);
				if (!go.GetComponent<Collider>().bounds.Contains(cp))
				{
					deleted.AddLast(go);
				}
			}
			else
			{
				deleted.AddLast(go);
			}
		}

		// Removal happens in a second pass because changing the list while iterating over it with
		// foreach would throw.
		foreach (var go in deleted)
		{
			if (go != null)
			{
				go.SetActive(true);
			}
			
			mDisabledGameObjects.Remove(go);
		}
	}

	/// <summary>
	/// Update runs only while the component is enabled, so nothing is rechecked after Disable.
	/// </summary>
	void Update()
	{
		EnebleOutOfBoundsObjects();
	}
}
