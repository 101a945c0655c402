using UnityEngine;

public class Detacher : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// This unparents at Start, so the object keeps its world position but no longer follows
		// its parent.
		transform.parent = null;
	}
}
