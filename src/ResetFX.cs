/*
 * Keeps a copy of the FX prefab as a child effect that exists only while this object is enabled.
 * The copy is created in Start, destroyed on disable, and recreated on re-enable.
 */
#region Using Directives

using UnityEngine;

#endregion

public class ResetFX : MonoBehaviour {
	#region Serialize Unity Inspector Fields

	[SerializeField]
	public GameObject prefab;
	
	#endregion
    public GameObject FX;
	private GameObject fxInstance;
	private bool started;
	#region ResetFX Methods

	private void Start() {
        
		GameObject inst = Instantiate(FX, gameObject.transform.position, Quaternion.identity);
		
		
		inst.transform.localPosition = transform.position;
		inst.transform.localRotation = transform.rotation;
		inst.transform.localScale    = transform.localScale;
		
		inst.transform.parent        = this.transform;
		fxInstance = inst;
		started = true;
        
	}

	private void OnEnable()
	{
		// started keeps OnEnable from spawning before Start has run, since Unity calls OnEnable
		// first on the initial activation.
		if (started && fxInstance == null)
			Start();
	}
	
	
	
	
	
    private void OnDisable()
    {
        if (fxInstance != null)
            Destroy(fxInstance);
        fxInstance = null;
    }
	#endregion
    
}
