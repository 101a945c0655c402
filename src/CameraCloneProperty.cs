using UnityEngine;

/// <summary>
/// Clone main camera position
/// Attentions: this script should be attached on the camera clone instance
/// </summary>
public class CameraCloneProperty : MonoBehaviour
{
    //main camera object
    public Camera mMainCamera;

    //synch camera position
    public void LateUpdate()
    {
        // This runs in LateUpdate, so it follows main camera moves made in Update. Rotation is not
        // copied.
        this.transform.position = mMainCamera.transform.position;
    }
}
