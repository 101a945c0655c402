/*
 * Moves a dragged UI element by its transform or by its widget anchors, damping the motion near
 * its rest position and far from it. On release it tweens the element back to rest. Awake records
 * the rest position and Start records the four original anchor offsets. Each Move call kills
 * pending return tweens, so a new drag overrides a return in progress. MoveDefault and
 * MoveDefaultAnchor start half-second HOTween tweens, which the script tracks in a list. The
 * mIsStoping flag stops a second return from starting while one runs.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class DLFArchScript : MonoBehaviour
{
	private Vector3 mDefaultPosition;
	
	/// <summary>
	/// Set when a return tween starts and cleared by Kill, which also runs when a Move call cancels
	/// the tweens.
	/// </summary>
	private bool mIsStoping = false;
	private UIWidget uiWidget;
	private Int32 leftAnchorOriginalValue;
	private Int32 rightAnchorOriginalValue;
	private const float _stoppingTime = .5f;
	private const float _slowdownIfMaximumDelta = 0.2f;
	/// <summary>
	/// Both multipliers scale a drag delta by 0.2, so a 10-unit drag becomes 2.
	/// </summary>
	private const float _slowdownOnFirstDrag = 0.2f;
	private const int _lerpMaxTime = 1;
	/// <summary>
	/// These hold the last anchor step applied and the last damped delta, so a step that rounded to
	/// zero can be carried into the next call.
	/// </summary>
	private Int32 lastDeltaX;
	private Single lastX;
	private Int32 lastDeltaY;
	private Single lastY;
	private Int32 topAnchorOriginalValue;
	private Int32 bottomtAnchorOriginalValue;
	private readonly List<Holoville.HOTween.Tweener> tweeners = new List<Holoville.HOTween.Tweener>(5);
	
	public void Awake()
	{
		mDefaultPosition = this.transform.localPosition;
		Enabled = true;
	}
    
	private bool _isEnabled = true;
	/// <summary>
	/// Also switches every child BoxCollider, so a disabled element stops taking input.
	/// </summary>
	public bool Enabled {
		get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
			foreach(BoxCollider collider in this.gameObject.GetComponentsInChildren<BoxCollider>())
				collider.enabled = _isEnabled;
		}
	}
	
	void Start()
	{
		uiWidget = this.GetComponent<UIWidget>();

        // The anchor moves read and write uiWidget, so they need this component; MoveDefaultAnchor
        // returns early without it.
        if (uiWidget != null)
        {
            leftAnchorOriginalValue = uiWidget.leftAnchor.absolute;
            rightAnchorOriginalValue = uiWidget.rightAnchor.absolute;
            topAnchorOriginalValue = uiWidget.topAnchor.absolute;
            bottomtAnchorOriginalValue = uiWidget.bottomAnchor.absolute;
        }
	}

	void CancelTweeners(){
		foreach (var tweener in tweeners){
			Kill(tweener);
		}
		tweeners.Clear();
	}

    public void MoveX(float _x, float _deltaToStartSlowdown, float maxDelta)
    {
		// The distance from rest sets the damping. Near zero the delta is scaled by 0.2, and past
		// the slowdown threshold, moving outward, it is also scaled by 0.2. Past maxDelta, moving
		// outward, it becomes 0, so the element stops near maxDelta. Outside the near-zero band,
		// movement back toward rest is not damped.
		var deltaDragPosition = transform.localPosition.x - mDefaultPosition.x;
			//Dragon has just started drag or has moved a little.
		if(Mathf.Abs(deltaDragPosition) < 0.001f) {
			_x *= _slowdownOnFirstDrag;
		}else if(
			(deltaDragPosition > _deltaToStartSlowdown && _x > 0) 
			|| (deltaDragPosition < -_deltaToStartSlowdown && _x < 0)){
			//Slowdown on move dragon far from default position
			if((deltaDragPosition > maxDelta && _x > 0) 
				|| (deltaDragPosition < -maxDelta && _x < 0)){
				_x = 0;
			}else{
				_x *= _slowdownIfMaximumDelta;
			}
		}


		CancelTweeners();

        // A lerp with t = 1 - deltaTime moves almost the full delta; at 60 fps t is about 0.983,
        // so a damped delta of 2 moves about 1.97 units.
        float xPosition = Mathf.Lerp(transform.localPosition.x, transform.localPosition.x + _x, 1.0f - Time.deltaTime);

        this.transform.localPosition = new Vector3(xPosition, 
            this.transform.localPosition.y,
            this.transform.localPosition.z);
    }

	public void MoveXAnchor(float _x, float _deltaToStartSlowdown, float maxDelta)
	{
		// Only the left anchor offset measures the drag distance, and the right anchor is shifted
		// by the same step.
		var deltaDragPosition = uiWidget.leftAnchor.absolute - leftAnchorOriginalValue;

		//Dragon has just started drag or has moved a little.
		if(Mathf.Abs(deltaDragPosition) < 0.001f)
		{
			_x *= _slowdownOnFirstDrag;
		}else if(
			(deltaDragPosition > _deltaToStartSlowdown && _x > 0) 
			|| (deltaDragPosition < -_deltaToStartSlowdown && _x < 0))
		{
			//Slowdown on move dragon far from default position
			if((deltaDragPosition > maxDelta && _x > 0) 
				|| (deltaDragPosition < -maxDelta && _x < 0))
			{
				_x = 0;
			}else{
				_x *= _slowdownIfMaximumDelta;
			}
		}
		// Anchors are integers, so a small step can round to no movement. When the last call moved
		// nothing, its delta is added to this one. For example, a damped step of 0.4 leaves the
		// anchor unchanged, so the next 0.4 becomes 0.8 and moves it one unit.
		if(lastDeltaX == 0) {
			_x += lastX;
		}
		
		CancelTweeners();
		
		int newLeft = Mathf.RoundToInt(Mathf.Lerp(uiWidget.leftAnchor.absolute, uiWidget.leftAnchor.absolute + _x, 1.0f - Time.deltaTime));
		int newRight = Mathf.RoundToInt(Mathf.Lerp(uiWidget.rightAnchor.absolute, uiWidget.rightAnchor.absolute + _x, 1.0f - Time.deltaTime));

		lastX = _x;
		// Stored as old minus new, so it is nonzero whenever the left anchor actually moved.
		lastDeltaX = uiWidget.leftAnchor.absolute - newLeft;
		uiWidget.leftAnchor.absolute = newLeft;
		uiWidget.rightAnchor.absolute = newRight;
	}

    public void MoveY(float _y, float _deltaToStartSlowdown, float maxDelta)
    {
		var deltaDragPosition = transform.localPosition.y - mDefaultPosition.y;
			//Dragon has just started drag or has moved a little.
		if(Mathf.Abs(deltaDragPosition) < 0.001f) {
			_y *= _slowdownOnFirstDrag;
		}else if(
			(deltaDragPosition > _deltaToStartSlowdown && _y > 0) 
			|| (deltaDragPosition < -_deltaToStartSlowdown && _y < 0)){
			//Slowdown on move dragon far from default position
			if((deltaDragPosition > maxDelta && _y > 0) 
				|| (deltaDragPosition < -maxDelta && _y < 0)){
				_y = 0;
			}else{
				_y *= _slowdownIfMaximumDelta;
			}
		}


		CancelTweeners();

        float yPosition = Mathf.Lerp(transform.localPosition.y, transform.localPosition.y + _y, 1.0f - Time.deltaTime);

        this.transform.localPosition = new Vector3(this.transform.localPosition.x,
            yPosition,
            this.transform.localPosition.z);
    }

	public void MoveYAnchor(float _y, float _deltaToStartSlowdown, float maxDelta)
	{
		// The vertical counterpart of MoveXAnchor: it measures distance on the top anchor and
		// carries sub-unit steps through lastY and lastDeltaY.
		var deltaDragPosition = uiWidget.topAnchor.absolute - topAnchorOriginalValue;

		//Dragon has just started drag or has moved a little.
		if(Mathf.Abs(deltaDragPosition) < 0.001f)
		{
			_y *= _slowdownOnFirstDrag;
		}else if(
			(deltaDragPosition > _deltaToStartSlowdown && _y > 0) 
			|| (deltaDragPosition < -_deltaToStartSlowdown && _y < 0))
		{
			//Slowdown on move dragon far from default position
			if((deltaDragPosition > maxDelta && _y > 0) 
				|| (deltaDragPosition < -maxDelta && _y < 0))
			{
				_y = 0;
			}else{
				_y *= _slowdownIfMaximumDelta;
			}
		}
		if(lastDeltaY == 0) {
			_y += lastY;
		}

		
		CancelTweeners();
		
		int newTop = Mathf.RoundToInt(Mathf.Lerp(uiWidget.topAnchor.absolute, uiWidget.topAnchor.absolute + _y, 1.0f - Time.deltaTime));
		int newBottom = Mathf.RoundToInt(Mathf.Lerp(uiWidget.bottomAnchor.absolute, uiWidget.bottomAnchor.absolute + _y, 1.0f - Time.deltaTime));
		
		lastY = _y;
		lastDeltaY = uiWidget.topAnchor.absolute - newTop;
		uiWidget.topAnchor.absolute = newTop;
		uiWidget.bottomAnchor.absolute = newBottom;
	}
	
	public void MoveDefault()
	{
		if (this.gameObject == null)
		    return;
		// A return that is already running is left alone, until a drag clears the flag by killing
		// the tweens.
		if (mIsStoping)
		    return;
		mIsStoping = true;
		
		var end_v3 = mDefaultPosition;
		
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(end_v3.x, end_v3.y, end_v3.z));
		Holoville.HOTween.Tweener t = HOTween.To(transform, _stoppingTime, parms);
		parms.OnComplete(()=>{Stop(t);});
		tweeners.Add(t);
		HOTween.Play();
	}

	public void MoveDefaultAnchor()
	{
        if (this.gameObject == null || uiWidget == null)
            return;

		if (mIsStoping)
		    return;
		
		mIsStoping = true;

		
		// Tweens each of the four anchor offsets back to the values recorded in Start over the
		// same half second, restoring the widget's original rectangle.
		TweenParms parmsAnchorLeft = new TweenParms();
		TweenParms parmsAnchorRight = new TweenParms();
		TweenParms parmsAnchorTop = new TweenParms();
		TweenParms parmsAnchorBottom = new TweenParms();

		parmsAnchorLeft.Prop("absolute", leftAnchorOriginalValue);
		parmsAnchorRight.Prop("absolute", rightAnchorOriginalValue);
		parmsAnchorTop.Prop("absolute", topAnchorOriginalValue);
		parmsAnchorBottom.Prop("absolute", bottomtAnchorOriginalValue);
		
		Holoville.HOTween.Tweener tLeft = HOTween.To(uiWidget.leftAnchor, _stoppingTime, parmsAnchorLeft);
		Holoville.HOTween.Tweener tRight = HOTween.To(uiWidget.rightAnchor, _stoppingTime, parmsAnchorRight);
		Holoville.HOTween.Tweener tTop = HOTween.To(uiWidget.topAnchor, _stoppingTime, parmsAnchorTop);
		Holoville.HOTween.Tweener tBottom = HOTween.To(uiWidget.bottomAnchor, _stoppingTime, parmsAnchorBottom);

		parmsAnchorLeft.OnComplete(()=>{Stop(tLeft);});
		parmsAnchorRight.OnComplete(()=>{Stop(tRight);});
		parmsAnchorTop.OnComplete(()=>{Stop(tTop);});
		parmsAnchorBottom.OnComplete(()=>{Stop(tBottom);});
		
		tweeners.Add(tLeft);
		tweeners.Add(tRight);
		tweeners.Add(tTop);
		tweeners.Add(tBottom);

		HOTween.Play();
	}

	/// <summary>
	/// Kills one tween and drops it from tweeners, so CancelTweeners no longer touches it.
	/// </summary>
	private void Stop(Holoville.HOTween.Tweener tweener){
		Kill(tweener);
		tweeners.Remove(tweener);
	}
	
	/// <summary>
	/// Clears mIsStoping whenever any tween is killed, so with four anchor tweens the flag drops
	/// when the first of them is stopped.
	/// </summary>
	private void Kill(Holoville.HOTween.Tweener tweener){
		mIsStoping = false;
		tweener.Kill();
	}
}
