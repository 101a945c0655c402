/*
 * An abstract area that subclasses give a shape through RandomPoint and Contains. Each zone holds
 * a movement-state type, a required state and weighted, one-way Transition links to neighbouring
 * zones. In the editor, red gizmo lines are drawn to each neighbour.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using System.Collections.Generic;

public abstract class Zone : MonoBehaviour {
	[SerializeField]
	private List<Transition> mNearZones;

	[SerializeField]
	private Creature.MoveState mType;

	[SerializeField]
	private Creature.MoveState mShouldHaveState;

	[SerializeField]
	protected Color mColor = Color.green;

	public Transition[] NearZones { 
		get {
			// Returns a new array on each call, so changing it does not change the links.
			return mNearZones.ToArray();
		}
	}

	public Creature.MoveState Type {
		get {
			return mType;
		}
	}

	public Creature.MoveState ShouldHaveState {
		get {
			return mShouldHaveState;
		}
	}

	public abstract Vector3 RandomPoint {
		get;
	}

	public abstract bool Contains(Vector3 _point);
	
	[Serializable]
	public class Transition {
		public Zone mZone;
		public float mWeight;
	}
	
	private void OnDrawGizmos() {
		Gizmos.color = Color.red;
		for(int i=0; i < mNearZones.Count; ++i) {
			// Transitions with no zone assigned are skipped.
			if (mNearZones[i].mZone != null){
				Gizmos.DrawLine(this.transform.position, mNearZones[i].mZone.transform.position);
			}
		}
	}
	
	public void AddNearZone(Zone _zone, float _weight) {
		// A zone that is already linked is ignored and keeps its existing weight.
		for(int i=0; i < mNearZones.Count; ++i) {
			if (mNearZones[i].mZone == _zone) {
				return;
			}
		}
		
		// The link goes one way only, and _zone's own list is not updated.
		mNearZones.Add(new Transition(){mZone = _zone, mWeight = _weight});
	}

	public void RemoveZone(Zone _zone) {
		// Only the first matching transition is removed.
		for(int i=0; i < mNearZones.Count; ++i) {
			if (mNearZones[i].mZone == _zone) {
				mNearZones.RemoveAt(i);
				break;
			}
		}
	}

	public bool IsNearZone(Zone _zone) {
		for(int i=0; i < mNearZones.Count; ++i) {
			if (mNearZones[i].mZone == _zone) {
				return true;
			}
		}

		return false;
	}

	public void SetColor(Color _color) {
		mColor = _color;
	}

	public void SetType(Creature.MoveState _type) {
		mType = _type;
	}
}
