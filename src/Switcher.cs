/*
 * Switches a target GameObject between ON and OFF, optionally through a UITweener. Awake maps the
 * button's click to a toggle when the click has no listeners, then applies the serialized state.
 * Switching on activates the target before the tween plays forward. Switching off plays the tween
 * back and deactivates the target only when it finishes. OnChange follows every real state change.
 */
using System;
using UnityEngine;

/// <summary>
/// Simple tween controller 
/// </summary>
[ExecuteInEditMode]
public class Switcher : EventController
{
	public enum State
	{
		ON,
		OFF
	}

	public Action<Switcher> OnChange;

	[SerializeField]
	private UIButton button;

	[SerializeField]
	private GameObject target;

	[SerializeField]
	private UITweener tween;
	
	[SerializeField]
	private State state = State.OFF; 

	public Switcher()
	{
	}
	
	public GameObject Target { get { return target; } }

	void Awake()
	{
		if (button == null)
		{
			button = GetComponent<UIButton>();
		}
		if (button != null && !Events.HasListeners(button.onClick))
		{
			Events.Map(button.onClick, OnButtonClick);
		}
		
		var activate = state == State.ON;
		SetTarget(activate);
	}

	public State CurrentState
	{
		get { return state; }
	}

	private void OnButtonClick()
	{
		Switch(state == State.OFF);
	}

	public void Switch(bool _activate, bool _animate = true)
	{
		var newState = (_activate ? State.ON : State.OFF);
		SetState(newState, _animate);
	}

	public void SetState(State _state, bool _animate = true)
	{
		// Returning early on the same state means OnChange is not raised and no tween replays.
		if (_state == state) return;
		
		state = _state;
		var activate = state == State.ON;
		if (tween != null)
		{
			if (_animate)
			{
				SetTween(activate);
			}
			else
			{
				// Without animation, a pending finish callback from an earlier backward play is
				// removed so it cannot hide the target later. Switching off also rewinds the
				// tween.
				Events.Unmap(tween.onFinished, OnFinishTween);
				if (!activate)
					tween.ResetToBeginning();
				SetTarget(activate);
			}
		}
		else
		{
			SetTarget(activate);
		}

		if (OnChange != null)
		{
			OnChange(this);
		}
	}

	private void SetTween(bool _activate)
	{
		Events.Unmap(tween.onFinished, OnFinishTween);
		if (_activate)
		{
			SetTarget(true);
		}
		else
		{
			Events.Map(tween.onFinished, OnFinishTween);
		}
		tween.Play(_activate);
	}

	public void Clear()
	{
		// SetState does nothing if the state is already OFF, so the explicit deactivation below
		// still hides the target.
		SetState(State.OFF, _animate : false);
		if (tween != null)
		{
			Events.Unmap(tween.onFinished, OnFinishTween);
			SetTarget(false);
		}
	}

	private void OnFinishTween()
	{
		Events.Unmap(tween.onFinished, OnFinishTween);
		SetTarget(false);
	}

	private void SetTarget(bool _activate)
	{
		NGUITools.SetActive(target, _activate);
	}
}
