/*
 * Controls a league background and its particles. It handles zoom in or out, instant or not, and
 * moves along X or Y bounded by slowdown and maximum deltas. It also covers visibility and
 * registration of input handlers, which Unsubscribe removes.
 */
using UnityEngine;

public interface ILeagueBackground
{
	/// <summary>
	/// Each change vector is nullable and defaults to null.
	/// </summary>
	void ZoomParticles(bool zoomOut, bool immediate, Vector3? positionChange = null, Vector3? rotationChange = null, Vector3? scaleChange = null);

	void ZoomBackground(bool zoomOut, bool immediate, Vector3? positionChange = null, Vector3? rotationChange = null, Vector3? scaleChange = null);

	void ShowParticles(bool show);

	void MoveToDefault();

	void MoveParticlesX(float x, float deltaToStartSlowdown, float maxDelta);

	void MoveBackgroundX(float x, float deltaToStartSlowdown, float maxDelta);

	void MoveParticlesY(float y, float deltaToStartSlowdown, float maxDelta);

	void MoveBackgroundY(float y, float deltaToStartSlowdown, float maxDelta);

	void SetActive(bool active);

	void OnPress(UIEventListener.BoolDelegate onPress);

	void OnDrag(UIEventListener.VectorDelegate onDrag);

	void OnClick(UIEventListener.VoidDelegate onClick);

	void OnScroll(UIEventListener.FloatDelegate OnScroll);

	void Unsubscribe();
}
