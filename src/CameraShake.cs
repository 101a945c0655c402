using UnityEngine;

/// <summary>
/// Camera shake action.
/// </summary>
public class CameraShake : MonoBehaviour
{
    /// <summary>
    /// The shake factor.
    /// </summary>
    public float ShakeFactor = .05f;
    
    private Transform _transform;
	/// <summary>
	/// The shake timer.
	/// </summary>
    private float _shakeTimer;
	/// <summary>
	/// The new shake vector.
	/// </summary>
    private Vector3 _shakeVector;
	/// <summary>
	/// The is shaking.
	/// </summary>
	private bool _isShaking;
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        _transform = GetComponent<Transform>();
    }
    
    /// <summary>
    /// Lates the update.
    /// </summary>
    private void LateUpdate()
    {
        _shakeTimer += Time.deltaTime;
        
        if(_isShaking)
        {
            _transform.position += _shakeVector;
            _shakeTimer = 0.0f;
            
            // This picks a new offset, each axis in [-ShakeFactor, ShakeFactor]. It is applied on
            // the next LateUpdate, so the first shaking frame uses the stored vector, which is
            // zero at first.
            _shakeVector = new Vector3(
                Random.Range(-ShakeFactor, ShakeFactor),
                Random.Range(-ShakeFactor, ShakeFactor),
                Random.Range(-ShakeFactor, ShakeFactor));
        }
    }
    
	/// <summary>
	/// Start the shake with specified factor.
	/// </summary>
	/// <param name="factor">Factor.</param>
	public void On(float factor)
	{
		// The factor stays in ShakeFactor after Off and becomes the default for the next shake.
		ShakeFactor = factor;
        _isShaking = true;
	}
	
	/// <summary>
	/// Stop shaking.
	/// </summary>
	public void Off()
	{
		// This only stops new offsets. The stored vector is kept and applied on the first frame
		// after the next On.
		_isShaking = false;
	}
}
