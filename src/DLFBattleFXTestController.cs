/*
 * A battle effect variant that runs with serialized test dragons instead of dragons passed to
 * Setup. The camera defaults to the main camera, and the attack, damage and camera hooks drive the
 * test dragons.
 */
using UnityEngine;

public class DLFBattleFXTestController : DLFBattleFXController
{
    [SerializeField]
    DLFTestDragonController mTestAttackerDragonController;
    [SerializeField]
    DLFTestDragonController mTestDamageTakenDragonController;

	/// <summary>
	/// Gives _camera a value before any Setup so camera clips can fall back to it.
	/// </summary>
	protected void Awake()
	{
        _camera = Camera.main;
	}

    protected override void PlayAttack()
    {
        if (!string.IsNullOrEmpty(mSoundClipName))
        {
            // Loads the clip from the Sounds/ resources path and plays it once on a new
            // GameObject's AudioSource, alongside the attack animation.
            var attackSoundClip = Resources.Load<AudioClip>("Sounds/" + mSoundClipName);
            if (attackSoundClip != null)
            {
                var audioSource = new GameObject(attackSoundClip.name).AddComponent<AudioSource>();
                audioSource.PlayOneShot(attackSoundClip);
            }
        }
        if (mTestAttackerDragonController != null)
        {
            mTestAttackerDragonController.PlayAnimation(DLFDragonController.AnimationNameAttack);
        }
    }
    /// <summary>
    /// Plays the damage-taken animation whether or not the hit was blocked.
    /// </summary>
    protected override void PlayDamageTaken()
    {
        if (mTestDamageTakenDragonController != null)
        {
            mTestDamageTakenDragonController.PlayAnimation(DLFDragonController.AnimationNameDamageTaken);
        }
    }

    /// <summary>
    /// Camera order: with no test attacker, Camera.main; otherwise the attacker's TargetCamera;
    /// otherwise _camera. Each branch adds the clip by name if it is absent, then plays it.
    /// </summary>
    protected override void StartPlayCameraAnimation(AnimationClip clip)
    {
        if (clip == null)
            return;

        // if this fx attached to scene
        if (mTestAttackerDragonController == null && clip != null)
        {
            if (Camera.main.GetComponent<Animation>().GetClip(clip.name) == null)
                Camera.main.GetComponent<Animation>().AddClip(clip, clip.name);
            Camera.main.GetComponent<Animation>().Play(clip.name);
        }
        else
        if (mTestAttackerDragonController.TargetCamera != null)
        {
            if (mTestAttackerDragonController.TargetCamera.GetComponent<Animation>().GetClip(clip.name) == null)
                mTestAttackerDragonController.TargetCamera.GetComponent<Animation>().AddClip(clip, clip.name);
            mTestAttackerDragonController.TargetCamera.GetComponent<Animation>().Play(clip.name);
        }
        else if (_camera != null && _camera.GetComponent<Animation>() != null)
        {   
            if (_camera.GetComponent<Animation>().GetClip(clip.name) == null)
                _camera.GetComponent<Animation>().AddClip(clip, clip.name);
            _camera.GetComponent<Animation>().Play(clip.name);
        }
    }
}
