/*
 * Ties Unity log forwarding and logger shutdown to this object's lifetime.
 */
using UnityEngine;

public class CustomLoggerRegisterCallbackGO : MonoBehaviour 
{
	private void Awake()
	{
		CustomLogger.SubscribeToUnityLog();
	}

	private void OnDestroy()
	{
		CustomLogger.UnSubscribeToUnityLog();
        CustomLogger.OnNeedDispose();
	}
}
