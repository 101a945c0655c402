/*
 * Loops one animation type on a CreatureAnimation. Play starts the clip and replays it on every
 * done event, Stop unsubscribes, and Start plays unless Stop was called first.
 */
using UnityEngine;

public class AnimationRandomizer : MonoBehaviour
{
	public CreatureAnimation mAnimation;
	public AnimationType mType;
	private float mTimeToSwitch;

	private bool mWasStoped;

	private void Start()
	{
		if(!mWasStoped)
			Play();
	}

	private void AnimationOnAnimationDone()
	{
		mAnimation.PlayAnimation(mType);
	}

	public void Stop()
	{
		mWasStoped = true;
		mAnimation.mAnimationDone -= AnimationOnAnimationDone;
	}

	public void Play()
	{
		mWasStoped = false;
		mAnimation.PlayAnimation(mType);
		mAnimation.mAnimationDone += AnimationOnAnimationDone;
	}
}
