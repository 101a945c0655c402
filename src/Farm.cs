/*
 * Shows a farm by replacing its child view with one of four prefabs: open, closed, or an animated
 * open or close. The Start methods also find the Animation under Farm_Animated in the new view.
 * Update then polls it and raises OnAnimationStopped once, after it stops playing. Every view swap
 * raises OnAnimatedViewChanged, and GetCropTargets reads the Targets child of whichever view is
 * current.
 */
using System;
using UnityEngine;

public class Farm : MonoBehaviour
{
	public GameObject mCurrentFarmGameObject;

	public string mOpenPrefabId;

	public string mOpenAnimationPrefabId;

	public string mClosePrefabId;

	public string mCloseAnimationPrefabId;

	private bool mAnimationPlaying;

	private Animation mAnimation;

	public event Action OnAnimatedViewChanged;

	public event Action OnAnimationStopped;

	public void StartOpenAnimation()
	{
		SetProperAnimatedFarmView(mOpenAnimationPrefabId);
		// The animated prefab must have a Farm_Animated child with an Animation component, or this
		// line throws.
		mAnimation = mCurrentFarmGameObject.transform.FindChild("Farm_Animated").GetComponent<Animation>();
		mAnimationPlaying = true;
	}

	public void SetFarmOpenView()
	{
		SetProperAnimatedFarmView(mOpenPrefabId);
	}

	public void StartCloseAnimation()
	{
		SetProperAnimatedFarmView(mCloseAnimationPrefabId);
		mAnimation = mCurrentFarmGameObject.transform.FindChild("Farm_Animated").GetComponent<Animation>();
		mAnimationPlaying = true;
	}

	public void SetFarmClosedView()
	{
		SetProperAnimatedFarmView(mClosePrefabId);
	}

	private void SetProperAnimatedFarmView(string _prefabId)
	{
		if (mCurrentFarmGameObject != null)
		{
			// The old view is destroyed before the new prefab is instantiated under this farm's
			// transform, so only one view stays in use.
			UnityEngine.Object.Destroy(mCurrentFarmGameObject);
		}
		UnityEngine.Object original = ResourceStorage.Instance.Get<UnityEngine.Object>(_prefabId);
		mCurrentFarmGameObject = Instantiator.Instance.InstantiateAtParent(base.transform, original);
		if (this.OnAnimatedViewChanged != null)
		{
			this.OnAnimatedViewChanged();
		}
	}

	public Transform GetCropTargets()
	{
		return mCurrentFarmGameObject.transform.FindChild("Targets");
	}

	private void Update()
	{
		// The bool cast is false once the Animation has been destroyed, for example after the view
		// is swapped again, and no stop event is raised then.
		if (mAnimationPlaying && (bool)mAnimation && !mAnimation.isPlaying)
		{
			mAnimationPlaying = false;
			mAnimation = null;
			if (this.OnAnimationStopped != null)
			{
				this.OnAnimationStopped();
			}
		}
	}
}
