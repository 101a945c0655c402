/*
 * Shows or hides this object's Renderer. Awake must run before On or Off.
 */
using UnityEngine;

public class RenderOnOffScript : MonoBehaviour
{
	private Renderer _renderer;
	
	void Awake()
	{
		_renderer = GetComponent<Renderer>();
	}
	
	public void On()
	{
		_renderer.enabled = true;
	}
	
	public void Off()
	{
		_renderer.enabled = false;
	}
	
}
