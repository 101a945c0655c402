using UnityEngine;

/// <summary>
/// Activates or deactivates the target game object on click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{	
	public GameObject target;
	public bool state = true;
	void OnClick() 
	{
		// A null target makes the click do nothing.
		if (target != null)
		{
			NGUITools.SetActive(target, state);
		}
	}
}
