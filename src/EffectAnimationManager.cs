/*
 * Turns the Animation of an effect id on when the effect is created and off otherwise. Only the
 * first pair whose id matches is changed, and an unknown id changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectAnimationManager : MonoBehaviour
{
	[System.Serializable]
	public class AnimationPair
	{
		public string mEffectId;

		public Animation mAnimation;
	}

	public List<AnimationPair> mAnimations;

	public void TriggerEffect(string _effectId, bool _isCreated)
	{
		foreach (AnimationPair mAnimation in mAnimations)
		{
			if (mAnimation.mEffectId == _effectId)
			{
				mAnimation.mAnimation.enabled = _isCreated;
				break;
			}
		}
	}
}
