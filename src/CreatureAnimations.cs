/*
 * CreatureAnimation plays animation items either as a legacy Animation clip named by mId or as a
 * mesh sequence stepped at mFrameRate. PlayAnimation by type gathers the matching items and drops
 * any mDontPlayTwice item that is already current. It then picks the first remaining item or a
 * weighted random one. PlayAnimation by item resets the timing and calls Update at once.
 * mAnimationDone is raised when a skinned clip is found stopped and restarted, or when the mesh
 * index runs past the last mesh. When a VertexAnim is present and there is no skinned animation,
 * mesh stepping is skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[Serializable]
public class AnimationItem
{
	/// <summary>
	/// mId is the clip name passed to Animation. mMeshes holds the frames for mesh playback.
	/// mWeight is the item's relative chance in a random pick.
	/// </summary>
	public string mId;
	public AnimationType mType;
	public float mWeight;
    public bool mDontPlayTwice;
	public List<Mesh> mMeshes;
}

public class CreatureAnimation : MonoBehaviour
{
	public float mFrameRate;
	public List<AnimationItem> mAnimations;

	private float mLastFrameTime;
	private int mCurMesh;
	private MeshFilter mRenderer;
	private AnimationItem mCurAnimation;

    public Animation mSkinmeshAnimation;
    private VertexAnim mVertexAnim = null;

	public bool IsPlaying
	{
		get
		{
			// This stays true once any animation has started, because nothing here clears
			// mCurAnimation.
			return mCurAnimation != null;
		}
	}

    public bool IsSkinmesh
    {
        get
        {
            return (mSkinmeshAnimation != null);
        }
    }

	public string CurrentAnimationId
	{
		get
		{
			return mCurAnimation != null ? mCurAnimation.mId : null;
		}
	}

	public AnimationType CurrentAnimationType
	{
		get
		{
			return mCurAnimation == null ? AnimationType.IDLE : mCurAnimation.mType;
		}
	}

	public event Action mAnimationDone = null;

	void Awake()
	{
		// Components are searched on this object and its children. A serialized mSkinmeshAnimation
		// is kept if it is already set.
		mRenderer = gameObject.GetComponentInChildren<MeshFilter>();
        if (mVertexAnim == null)
        {
            mVertexAnim = gameObject.GetComponentInChildren<VertexAnim>();
        }

        if (mSkinmeshAnimation == null)
        {
            mSkinmeshAnimation = gameObject.GetComponentInChildren<Animation>();
        }
	}

	public bool HasAnimation(AnimationType _type)
	{
		return mAnimations.Find((AnimationItem _item) => 
		{
			return _item.mType == _type;
		}) != null;
	}

	// Update is called once per frame
	void Update()
	{
		if (mCurAnimation != null)
		{
			float time = Time.time;
			float time_delta = time - mLastFrameTime;
			float frame_delta = 1.0f / mFrameRate;

            if (mSkinmeshAnimation != null)
            {
                // If another clip is playing, playback switches to the current one. If nothing is
                // playing, the clip is treated as finished, so it is restarted and listeners are
                // notified. This also happens on the first Update after PlayAnimation if nothing
                // was playing.
                if (mSkinmeshAnimation.isPlaying)
                {
                    if (!mSkinmeshAnimation.IsPlaying(mCurAnimation.mId))
                    {
                        mSkinmeshAnimation.Play(mCurAnimation.mId);
                    }
                }
                else
                {
                    mSkinmeshAnimation.Play(mCurAnimation.mId);
                    if (mAnimationDone != null)
                    {
                        mAnimationDone();
                    }
                }
            }
            else
			{
                if (mVertexAnim != null)
                {
                    return;
                }
                else if (time_delta >= frame_delta)
                {
				    // For example, at a frame rate of 10 the frame time is 0.1. With 0.35 elapsed,
				    // this gives 3 frames, and mLastFrameTime is set 0.05 before now so the
				    // leftover time carries into the next step.
				    int frames_num = Mathf.FloorToInt (time_delta / frame_delta);
				    mLastFrameTime = time - (time_delta - frame_delta * frames_num);
				    mCurMesh += frames_num;
				    // The event fires once per wrap, before the index is reduced. With 4 meshes at
				    // index 2, adding 3 gives 5, the event fires, and the index becomes 1.
				    if (mCurMesh >= mCurAnimation.mMeshes.Count)
				    {
					    if (mAnimationDone != null)
					    {
						    //last frame is going to be played, invoke listeners
						    mAnimationDone();
					    }
				    }
				    while(mCurMesh >= mCurAnimation.mMeshes.Count) 
				    {
					    mCurMesh -= mCurAnimation.mMeshes.Count; 
				    }
				    mRenderer.mesh = mCurAnimation.mMeshes [mCurMesh];
			    }
            }
          

		}
	}

	public void PlayAnimation(AnimationType _type, bool _useRandom = true)
	{
		List<AnimationItem> anims = new List<AnimationItem>();

        // Find all of the animations of this type
		foreach (var anim in mAnimations)
		{
			if (anim.mType == _type)
			{
				anims.Add(anim);
			}
		}

        // Filter given animations by OnlyPlayOnce type
        List<AnimationItem> newAnims = new List<AnimationItem>();

        foreach (var anim in anims) 
        {
            if (anim.mDontPlayTwice) 
            {
                // Only an item with the same id as the current animation is skipped.
                if (this.mCurAnimation == null || 
                    anim.mId != mCurAnimation.mId)
                {
                    newAnims.Add(anim);
                }
            }
            else
            {
                newAnims.Add(anim);
            }
        }

        if (newAnims.Count == 0) { return; }

        if (!_useRandom) {
            // Without random picking, the first match in mAnimations order is played.
            PlayAnimation (newAnims [0]);
            return;
        }

		float total_weight = 0f;

		foreach (var anim in newAnims)
		{
			total_weight += anim.mWeight;
		}

		// Weighted pick. With weights 1 and 3 and roll 2.5, the first clip is skipped (roll becomes
		// 1.5) and the second is chosen.
		float roll = UnityEngine.Random.Range(0, total_weight);

		foreach (var anim in newAnims)
		{
			if (anim.mWeight >= roll)
			{
				PlayAnimation(anim);
				return;
			}
			else
			{
				roll -= anim.mWeight;
			}
		}

	    DebugLogs.D.LogError(DebugLogs.LoggingTags.Common, "we can not be here!");
    }

	public void PlayAnimation(AnimationItem _anim)
	{
		mCurAnimation = _anim;
		// Setting the last frame time one frame in the past makes the immediate Update see one
		// full frame elapsed, so mesh playback advances from index 0 at once.
		mLastFrameTime = Time.time - 1.0f / mFrameRate;
		mCurMesh = 0;
        Update();
	}
}
