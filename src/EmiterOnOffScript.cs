/*
 * Starts or stops particle output on this object through the ParticleSystem, the legacy
 * ParticleEmitter, or both, skipping whichever is absent.
 */
using UnityEngine;

public class EmiterOnOffScript : MonoBehaviour
{
	private ParticleSystem _pSystem;
	private ParticleEmitter _pEmitter;
	
	void Awake()
	{
		_pSystem = gameObject.GetComponent<ParticleSystem>();
		_pEmitter = GetComponent<ParticleEmitter>();
	}
	
	public void On()
	{
		if (_pSystem != null)
			_pSystem.Play();
		if(_pEmitter != null)
			_pEmitter.emit = true;
	}
	
	public void Off()
	{
		if (_pSystem != null)
			_pSystem.Stop();
		if (_pEmitter != null)
			_pEmitter.emit = false;
	}
	
}
