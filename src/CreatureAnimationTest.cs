using UnityEngine;

#if UNITY_EDITOR
#endif

public class CreatureAnimationTest : MonoBehaviour
{
    [SerializeField]
    private CreatureAnimation mCreatureAnimation;

    public CreatureAnimation CreatureAnimation
    {
        get
        {
            return mCreatureAnimation;
        }
        set
        {
            if (mCreatureAnimation != null)
            {
                Unregister(mCreatureAnimation);
            }

            mCreatureAnimation = value;

            if (mCreatureAnimation != null)
            {
                AnimationRandomizer animationRandomizer = mCreatureAnimation.GetComponent<AnimationRandomizer>();
                if (animationRandomizer != null)
                {
                    animationRandomizer.Stop();
                }

                mCreatureAnimation.PlayAnimation(AnimationType.IDLE, false);

                Register(mCreatureAnimation);
            }
        }
    }

    private AnimationItem mAnimationItem;

    void Awake()
    {
        CreatureAnimation = mCreatureAnimation;
    }

    void Update()
    {
    }

    public void PlayAnimation(AnimationItem _animationItem)
    {
        mAnimationItem = _animationItem;
        if (CreatureAnimation != null && !CreatureAnimation.IsPlaying)
        {            
            CreatureAnimation.PlayAnimation(mAnimationItem);                        
        }
    }

    private void Register(CreatureAnimation _animation)
    {
        _animation.mAnimationDone += AnimtionDoneHandler;
    }

    private void Unregister(CreatureAnimation _animation)
    {
        _animation.mAnimationDone -= AnimtionDoneHandler;
    }

    private void AnimtionDoneHandler()
    {
        if (CreatureAnimation == null)
        {
            return;
        }

        if (mAnimationItem != null && mAnimationItem.mId != CreatureAnimation.CurrentAnimationId)
        {
            CreatureAnimation.PlayAnimation(mAnimationItem);
        }
        else if (mAnimationItem == null)
        {
            CreatureAnimation.PlayAnimation(AnimationType.IDLE, false);
        }

        mAnimationItem = null;
    }
}
