/*
 * Moves, rotates and scales its transform between a recorded starting pose and a zoomed pose,
 * either at once or through a HOTween tween. Start captures the local position, rotation and
 * scale, and every target is computed from those values. Zoom sets the in and out flags, then
 * StartZoom builds the target. It either applies the target directly and runs the callback at
 * once, or tweens for one second. ZoomLite tweens only the scale, over 0.3 seconds, and leaves the
 * flags untouched.
 */
using Garsatia.Gui;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using UnityEngine;

[PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(DLFZoomMediator), "DLFLeaguePanel")]
public class DLFZoomMediator : MonoBehaviour
{
	private Vector3 BeginLocalPos;

	private Quaternion BeginLocalRot;

	private Vector3 BeginLocalScale;

	private bool zoomIn
	{
		get;
		set;
	}

	private bool zoomOut
	{
		get;
		set;
	}

	private void Start()
	{
		zoomIn = false;
		zoomOut = false;
		BeginLocalPos = base.transform.localPosition;
		BeginLocalScale = base.transform.localScale;
		BeginLocalRot = base.transform.localRotation;
	}

	private void OnZoomInComplete()
	{
		zoomIn = false;
	}

	private void OnZoomOutComplete()
	{
		zoomOut = false;
	}

	public void ZoomLite(Vector3 scaleChange)
	{
		Vector3 vector = BeginLocalScale;
		vector.x *= scaleChange.x;
		vector.y *= scaleChange.y;
		vector.z *= scaleChange.z;
		PlayTween(0.3f, null, null, vector, null);
	}

	public void Zoom(bool _zoomOut, bool immediate, Vector3? _positionChange = null, Vector3? _rotationChange = null, Vector3? _scaleChange = null, Action onCompleteZoom = null)
	{
		PrepareZoom(_zoomOut, immediate, _positionChange, _rotationChange, _scaleChange, onCompleteZoom);
	}

	private void PrepareZoom(bool _zoomOut, bool immediate, Vector3? _positionChange, Vector3? _rotationChange, Vector3? _scaleChange, Action onCompleteZoom = null)
	{
		zoomIn = !_zoomOut;
		zoomOut = _zoomOut;
		// The callback reads zoomIn when it runs, not when it is created, so a later Zoom call
		// made before completion decides which flag it clears.
		TweenDelegate.TweenCallback onComplete = delegate
		{
			if (zoomIn)
			{
				OnZoomInComplete();
			}
			else
			{
				OnZoomOutComplete();
			}
			if (onCompleteZoom != null)
			{
				onCompleteZoom();
			}
		};
		if (zoomIn)
		{
			StartZoom(onComplete, immediate, _positionChange, _rotationChange, _scaleChange);
		}
		if (zoomOut)
		{
			// Zooming out ignores every offset and returns to the recorded pose.
			StartZoom(onComplete, immediate, null, null, null);
		}
	}

	private void StartZoom(TweenDelegate.TweenCallback onComplete, bool immediate, Vector3? _positionChange, Vector3? _rotationChange, Vector3? _scaleChange)
	{
		if (base.gameObject == null)
		{
			return;
		}
		Vector3 posTo = BeginLocalPos;
		Quaternion rotTo = BeginLocalRot;
		Vector3 vector = BeginLocalScale;
		if (zoomIn)
		{
			if (_positionChange.HasValue)
			{
				posTo += _positionChange.Value;
			}
			if (_rotationChange.HasValue)
			{
				// Rotation offsets add to the starting Euler angles per axis; a start of (0, 30,
				// 0) plus (0, 15, 0) gives (0, 45, 0).
				rotTo = new Quaternion
				{
					eulerAngles = new Vector3(rotTo.eulerAngles.x + _rotationChange.Value.x, rotTo.eulerAngles.y + _rotationChange.Value.y, rotTo.eulerAngles.z + _rotationChange.Value.z)
				};
			}
			if (_scaleChange.HasValue)
			{
				// Scale offsets multiply per axis; a start of (1, 1, 1) with (1.2, 1.2, 1) ends at
				// (1.2, 1.2, 1).
				vector.x *= _scaleChange.Value.x;
				vector.y *= _scaleChange.Value.y;
				vector.z *= _scaleChange.Value.z;
			}
		}
		if (immediate)
		{
			base.transform.localPosition = posTo;
			base.transform.localRotation = rotTo;
			base.transform.localScale = vector;
			onComplete();
		}
		else
		{
			PlayTween(1f, posTo, rotTo, vector, onComplete);
		}
	}

	private void PlayTween(float duration, Vector3? posTo, Quaternion? rotTo, Vector3? scaleTo, TweenDelegate.TweenCallback onComplete)
	{
		TweenParms tweenParms = new TweenParms();
		// Only the properties given a value are tweened, which is how ZoomLite leaves position and
		// rotation alone.
		if (onComplete != null)
		{
			tweenParms.OnComplete(onComplete);
		}
		if (posTo.HasValue)
		{
			tweenParms.Prop("localPosition", new Vector3(posTo.Value.x, posTo.Value.y, posTo.Value.z));
		}
		if (rotTo.HasValue)
		{
			tweenParms.Prop("localRotation", new Quaternion(rotTo.Value.x, rotTo.Value.y, rotTo.Value.z, rotTo.Value.w));
		}
		if (scaleTo.HasValue)
		{
			tweenParms.Prop("localScale", new Vector3(scaleTo.Value.x, scaleTo.Value.y, scaleTo.Value.z));
		}
		HOTween.To(base.transform, duration, tweenParms);
		HOTween.Play();
	}
}
