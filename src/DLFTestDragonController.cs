/*
 * Initialises itself with the main camera when PlayAnimation runs before Init.
 */
using UnityEngine;

public class DLFTestDragonController : DLFDragonController
{
	public override void PlayAnimation(string _name)
	{
		if (mAnimator == null)
		{
			Init(Camera.main);
		}
		base.PlayAnimation(_name);
	}
}
