using UnityEngine;

/// <summary>
/// This script makes it possible to use regular 2D sprites in the UI by parenting it to the HUD Root object.
/// </summary>

[AddComponentMenu("NGUI/Examples/HUD Root")]

public class HUDRoot : MonoBehaviour {
	/// <summary>
	/// Holds the most recently awakened HUD Root. It stays null until one awakes.
	/// </summary>
	static public GameObject go;

	void Awake () { go = gameObject; }
}
