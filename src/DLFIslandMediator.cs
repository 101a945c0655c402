/*
 * Makes an island bob endlessly. Each tween moves it from where it is to a random vertical offset
 * of its start position over two to four seconds, and the completion callback starts the next
 * tween. OnDestroy kills the tweens on the transform, ending the loop.
 */
using System;
using UnityEngine;

public class DLFIslandMediator : MonoBehaviour 
{
    public int yRangeMin = -20, yRangeMax = 20;
	[SerializeField] private UITexture mTexture;
	public int mIslandNumber;
	
	private BoxCollider mCollider;

    private Vector3 BeginLocalPos;

	void Start ()
	{
        BeginLocalPos = transform.localPosition;

        Animate();
	}

    private void Animate()
    {
        AnimateIsland(Animate);
    }

    private void AnimateIsland(Holoville.HOTween.Core.TweenDelegate.TweenCallback onComplete)
    {
        var parms = new Holoville.HOTween.TweenParms();
        parms.OnComplete(onComplete);

        var end_v3 = BeginLocalPos;
        // The integer Random.Range excludes its max, so with the defaults the target lies from 19
        // below to 20 above the start.
        var end_num = UnityEngine.Random.Range(yRangeMin, yRangeMax);
        end_v3.y -= end_num;

        parms.Prop("localPosition", new Vector3(end_v3.x, end_v3.y, end_v3.z));
        Holoville.HOTween.HOTween.To(transform, UnityEngine.Random.Range(2f, 4f), parms);
        Holoville.HOTween.HOTween.Play();
    }

	public void OnDestroy()
	{
		Holoville.HOTween.HOTween.Kill(transform);
	}
}
