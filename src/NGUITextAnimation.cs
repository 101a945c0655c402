/*
 * Animates a label for about one second from when it wakes. Each frame, the elapsed seconds are
 * fed into four curves that give an offset from an anchor object, a uniform scale and an alpha.
 * Awake arms the animation, and Start snaps the label to ObjMoveFrom if set, else to ObjMoveTo.
 * Once the elapsed time passes one second, StopAnimation deactivates the object and raises
 * OnFinish.
 */
using UnityEngine;
using System;

public class NGUITextAnimation : MonoBehaviour {

	public GameObject ObjMoveTo;
	public GameObject ObjMoveFrom;
	
	[SerializeField]
	private UILabel mLabel;
	
	public AnimationCurve mScaleCurv = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public AnimationCurve mXPosCurv = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public AnimationCurve mYPosCurv = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	public AnimationCurve mAlphaCurv = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	
	private float mElapsedTime;
	private bool mAnimationStart;
	
	public event Action OnFinish;
	
	void Start()
	{
		mElapsedTime = 0;
		if(ObjMoveTo != null)
		{
			mLabel.transform.localPosition = new Vector3(ObjMoveTo.transform.localPosition.x, ObjMoveTo.transform.localPosition.y, ObjMoveTo.transform.localPosition.z);
		}
		if(ObjMoveFrom != null)
		{
			mLabel.transform.localPosition = new Vector3(ObjMoveFrom.transform.localPosition.x, ObjMoveFrom.transform.localPosition.y, ObjMoveFrom.transform.localPosition.z);
		}
		
	}
	
	void Awake () 
	{			
		mElapsedTime = 0;
		mAnimationStart = true;
	}


	void Update () 
	{
		if(mAnimationStart)
		{
			mElapsedTime += Time.deltaTime;
			
			float xpos = mXPosCurv.Evaluate( mElapsedTime );
			float ypos = mYPosCurv.Evaluate( mElapsedTime );
			
			// When both anchors are set, Update prefers ObjMoveTo, while Start leaves the label at
			// ObjMoveFrom.
			if(ObjMoveTo != null)
			{
				Bounds preWidgetBounds  = NGUIMath.CalculateRelativeWidgetBounds(ObjMoveTo.transform);
				// Subtracts the curve values and adds half the target's widget width. For example,
				// a target 100 units wide at x=0 with xpos=20 puts the label at x=30.
				mLabel.transform.localPosition = new Vector3(ObjMoveTo.transform.localPosition.x - xpos + (preWidgetBounds.size.x/2), ObjMoveTo.transform.localPosition.y - ypos, mLabel.transform.localPosition.z);
			}
			else if(ObjMoveFrom != null)
			{
				mLabel.transform.localPosition = new Vector3(ObjMoveFrom.transform.localPosition.x + xpos, ObjMoveFrom.transform.localPosition.y + ypos, mLabel.transform.localPosition.z);
				
			}
			float scale = mScaleCurv.Evaluate( mElapsedTime );
			mLabel.transform.localScale = new Vector3(scale, scale, 1);
			
			float alpha = mAlphaCurv.Evaluate( mElapsedTime );			
			mLabel.color = new Color(mLabel.color.r, mLabel.color.g, mLabel.color.b, alpha);
			
			if( mElapsedTime > 1f )
			{
				StopAnimation();
			}
		}
	}
	
	public void StopAnimation()
	{
		mAnimationStart = false;
		NGUITools.SetActive(this.gameObject , false);
		
		if(OnFinish != null)
		{
			OnFinish();
		}
	}
}
