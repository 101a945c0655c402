/*
 * Hides the child named DestroyEffect, found once in Start, on every frame where it is active and
 * IsDestroyEffectRunnning is false; Update needs that child to exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragonObstacle : MonoBehaviour {
    private Transform mDestroyEffect;

    public bool IsDestroyEffectRunnning { get; set; }

    private void Start() {
        mDestroyEffect = transform.Find("DestroyEffect");
    }

    private void Update() {
        if (IsDestroyEffectRunnning == false && mDestroyEffect.gameObject.activeInHierarchy) {
            mDestroyEffect.gameObject.SetActive(false);
        }
    }
}
