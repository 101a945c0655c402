/*
 * Holds dragons in a habitat and arranges where they stand and are seen. It looks up child
 * transforms on first use and caches them, creating Dragons and DargonViewPoint when they are
 * missing. ShowCreature puts one creature on the view point, stores it and hides its siblings
 * under Dragons. ReplaceDragon swaps in another creature at the same spot. ShowAllCreature turns
 * every dragon back on and sends the stored one back to an idle zone. GetMaxYPos passes the height
 * of the walk zones to each creature's shader offset.
 */
using System.Collections.Generic;
using UnityEngine;

public class Habitat : MonoBehaviour
{
	public const float SHOW_TIME = 1f;

	[SerializeField]
	private Zone mDefaultZone;

	[SerializeField]
	private List<Zone> mZones;

	/// <summary>
	/// Cached on first read of CatchedZones, so Zone children added later are not included.
	/// </summary>
	private List<Zone> mCatchedZones;

	private Transform mDragonsParentObject;

	private Transform mCameraPointObject;

	private Transform mDragonViewPointObject;

	public Rect mSize;

	private Creature mSavedCreature;

	public List<Zone> CatchedZones
	{
		get
		{
			if (mCatchedZones == null)
			{
				// This collects the Zone components under the object, unlike mZones, which is the
				// serialized list.
				mCatchedZones = new List<Zone>(GetComponentsInChildren<Zone>());
			}
			return mCatchedZones;
		}
	}

	public IEnumerable<Zone> Zones
	{
		get
		{
			return mZones;
		}
	}

	public Transform CameraPointObject
	{
		get
		{
			if (mCameraPointObject == null)
			{
				mCameraPointObject = base.transform.Find("CameraPoint");
			}
			return mCameraPointObject;
		}
	}

	public Transform DragonViewPointObject
	{
		get
		{
			if (mDragonViewPointObject == null)
			{
				mDragonViewPointObject = base.transform.Find("DargonViewPoint");
			}
			if (mDragonViewPointObject == null)
			{
				mDragonViewPointObject = new GameObject("DargonViewPoint").transform;
				mDragonViewPointObject.parent = base.transform;
				// A created view point sits at the centre of the habitat's collider bounds, so a
				// Collider component is required here.
				mDragonViewPointObject.position = GetComponent<Collider>().bounds.center;
			}
			return mDragonViewPointObject;
		}
	}

	public Transform DragonsParentObject
	{
		get
		{
			if (mDragonsParentObject == null && base.transform != null)
			{
				mDragonsParentObject = base.transform.Find("Dragons");
			}
			if (mDragonsParentObject == null)
			{
				// Created at local zero under the habitat when no Dragons child exists, so callers
				// always get a parent.
				mDragonsParentObject = new GameObject("Dragons").transform;
				mDragonsParentObject.transform.parent = base.transform;
				mDragonsParentObject.transform.localPosition = Vector3.zero;
			}
			return mDragonsParentObject;
		}
	}

	public void AddCreature(Creature _creature)
	{
		_creature.RemoveZone();
		if (_creature.gameObject == null)
		{
			DebugLogs.D.LogError("Common", "gameObject is null on _creature in Habitat.AddCreature");
			return;
		}
		_creature.transform.parent = DragonsParentObject;
		// The offset uses the highest walk-zone height, so every dragon in this habitat gets the
		// same reference value.
		_creature.SetParentShaderOffset(DragonsParentObject, GetMaxYPos());
	}

	public void RemoveCreature(Creature _creture)
	{
		_creture.transform.parent = null;
		_creture.RemoveZone();
	}

	public void ShowCreature(Creature _creature)
	{
		// Kept for ReplaceDragon and ShowAllCreature.
		mSavedCreature = _creature;
		_creature.transform.position = DragonViewPointObject.transform.position;
		_creature.transform.rotation = DragonViewPointObject.transform.rotation;
		_creature.SetState(Creature.MoveState.IDLE);
		_creature.Show(SHOW_TIME, 0f);
		// Hides every other child of Dragons while this creature is shown on its own.
		foreach (Transform item in DragonsParentObject)
		{
			if (item != _creature.transform)
			{
				item.gameObject.SetActive(false);
			}
		}
	}

	public void ReplaceDragon(Creature _creature)
	{
		if (mSavedCreature == null)
		{
			DebugLogs.D.LogError("Common", string.Format("No dragon to be replaced in '{0}'", base.name));
			return;
		}
		_creature.SetParentShaderOffset(DragonsParentObject, GetMaxYPos());
		// The stored creature is hidden but stays in mSavedCreature, so ShowAllCreature later
		// works on it, not on the new one.
		mSavedCreature.gameObject.SetActive(false);
		_creature.transform.position = DragonViewPointObject.transform.position;
		_creature.transform.rotation = DragonViewPointObject.transform.rotation;
		mSavedCreature.SetState(Creature.MoveState.IDLE);
		_creature.ContinuePlayIdleAnimation(mSavedCreature);
		mSavedCreature.StopAlphaAnimation();
	}

	public void ShowAllCreature()
	{
		if (DragonsParentObject != null)
		{
			foreach (Transform item in DragonsParentObject)
			{
				item.gameObject.SetActive(true);
			}
		}
		if (mSavedCreature == null)
		{
			DebugLogs.D.LogWarning("Common", "No saved dragon in habitat " + base.name);
			return;
		}
		// Only a stored creature still parented under Dragons gets a zone and a walk animation.
		if (!(mSavedCreature.gameObject.transform.parent != DragonsParentObject))
		{
			// Picks the first serialized IDLE zone that the creature accepts; Find gives null when
			// none matches.
			mSavedCreature.Zone = mZones.Find((Zone _zone) => _zone.Type == Creature.MoveState.IDLE && mSavedCreature.IsZoneValid(_zone));
			mSavedCreature.SetAnimation(Creature.MoveState.WALK, true);
		}
	}

	public float GetMaxYPos()
	{
		List<Zone> list = CatchedZones.FindAll((Zone _zone) => _zone.Type == Creature.MoveState.WALK);
		// Starting at 0 means the result is never negative: walk zones at y -2 and 3.5 give 3.5,
		// all-negative zones or none give 0.
		float result = 0f;
		foreach (Zone item in list)
		{
			if (item.transform.position.y > result)
			{
				result = item.transform.position.y;
			}
		}
		return result;
	}
}
