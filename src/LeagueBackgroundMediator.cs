/*
 * Exposes a league background made of a particle layer and a background panel. Zoom calls go to
 * their DLFZoomMediator components and move calls to their DLFArchScript components. Each input
 * handler passed in is attached to the background mover's event listener and also accumulated in a
 * field, so Unsubscribe can detach it later; OnDestroy runs Unsubscribe. LateUpdate re-anchors the
 * background texture every frame.
 */
using UnityEngine;

public class LeagueBackgroundMediator : MonoBehaviour, ILeagueBackground
{
	public DLFZoomMediator particleFX;

	public DLFZoomMediator backGroundPanel;

	public UITexture backgroundTexture;

	/// <summary>
	/// Awake finds this on the particle object itself; the background mover is taken from the panel
	/// or its first child that has one.
	/// </summary>
	private DLFArchScript _particleMover;

	private DLFArchScript _backgroundMover;

	private UIEventListener.BoolDelegate _onPress;

	private UIEventListener.VectorDelegate _onDrag;

	private UIEventListener.VoidDelegate _onClick;

	private UIEventListener.FloatDelegate _onScroll;

	private void Awake()
	{
		_particleMover = particleFX.GetComponent<DLFArchScript>();
		_backgroundMover = backGroundPanel.GetComponentInChildren<DLFArchScript>();
	}

	private void LateUpdate()
	{
		backgroundTexture.UpdateAnchors();
	}

	public void ZoomParticles(bool zoomOut, bool immediate, Vector3? positionChange, Vector3? rotationChange, Vector3? scaleChange)
	{
		particleFX.Zoom(zoomOut, immediate, positionChange, rotationChange, scaleChange);
	}

	public void ZoomBackground(bool zoomOut, bool immediate, Vector3? positionChange = null, Vector3? rotationChange = null, Vector3? scaleChange = null)
	{
		float y = backGroundPanel.GetComponentInChildren<UITexture>().localSize.y;
		// The positionChange argument is not passed on: the offset is always half the child
		// texture's height on y, so a 600-pixel texture shifts the panel by 300.
		backGroundPanel.Zoom(zoomOut, immediate, new Vector3(0f, y / 2f, 0f), rotationChange, scaleChange);
	}

	public void ShowParticles(bool show)
	{
		NGUITools.SetActive(particleFX.gameObject, show);
	}

	public void MoveToDefault()
	{
		_particleMover.MoveDefault();
		_backgroundMover.MoveDefaultAnchor();
	}

	public void MoveParticlesX(float x, float deltaToStartSlowdown, float maxDelta)
	{
		_particleMover.MoveX(x, deltaToStartSlowdown, maxDelta);
	}

	public void MoveBackgroundX(float x, float deltaToStartSlowdown, float maxDelta)
	{
		_backgroundMover.MoveXAnchor(x, deltaToStartSlowdown, maxDelta);
	}

	public void MoveParticlesY(float y, float deltaToStartSlowdown, float maxDelta)
	{
		_particleMover.MoveY(y, deltaToStartSlowdown, maxDelta);
	}

	public void MoveBackgroundY(float y, float deltaToStartSlowdown, float maxDelta)
	{
		_backgroundMover.MoveYAnchor(y, deltaToStartSlowdown, maxDelta);
	}

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	public void OnPress(UIEventListener.BoolDelegate onPress)
	{
		_onPress += onPress;
		// Each handler is combined into its field and added to the listener, so the field holds
		// every handler registered through this method.
		UIEventListener.Get(_backgroundMover.gameObject).onPress += onPress;
	}

	public void OnDrag(UIEventListener.VectorDelegate onDrag)
	{
		_onDrag += onDrag;
		UIEventListener.Get(_backgroundMover.gameObject).onDrag += onDrag;
	}

	public void OnClick(UIEventListener.VoidDelegate onClick)
	{
		_onClick += onClick;
		UIEventListener.Get(_backgroundMover.gameObject).onClick += onClick;
	}

	public void OnScroll(UIEventListener.FloatDelegate onScroll)
	{
		_onScroll += onScroll;
		UIEventListener.Get(_backgroundMover.gameObject).onScroll += onScroll;
	}

	public void Unsubscribe()
	{
		// The stored handlers are detached only while the mover and its object exist; the fields
		// are cleared either way, so later calls detach nothing.
		if (_backgroundMover != null && _backgroundMover.gameObject != null)
		{
			UIEventListener uIEventListener = UIEventListener.Get(_backgroundMover.gameObject);
			if (uIEventListener != null)
			{
				uIEventListener.onPress -= _onPress;
				uIEventListener.onDrag -= _onDrag;
				uIEventListener.onClick -= _onClick;
				uIEventListener.onScroll -= _onScroll;
			}
		}
		_onClick = null;
		_onDrag = null;
		_onPress = null;
		_onScroll = null;
	}

	private void OnDestroy()
	{
		Unsubscribe();
	}
}
