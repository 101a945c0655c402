/*
 * Spawns GUI particles one at a time at random intervals from a random point on the bottom edge
 * and moves them up until they reach the top border. Init starts a self-restarting generator
 * coroutine. Update advances every live particle and moves finished ones into a pool, which the
 * generator draws from before it creates new children. Each Vector2 setting is used as a min and
 * max range for Random.Range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DLFGUIParticlesAnimator : MonoBehaviour {
    [SerializeField]
    GameObject mParticlePrefab;
    [SerializeField]
    Transform mLeftButtomBorder;
    [SerializeField]
    Transform mRightButtomBorder;
    [SerializeField]
    Transform mTopBorder;
    [SerializeField]
    Vector2 mSpeed;
    [SerializeField]
    Vector2 mSize;
    [SerializeField]
    Vector2 mTimeBetween;
    Queue<GUIParticle> mParticlesPool = new Queue<GUIParticle>();
    List<GUIParticle> mParticleInstances = new List<GUIParticle>();
    Vector3 mTmpParticlePos;

    [ContextMenu("Start")]
    public void Init() {
        StartCoroutine(ParticlesGenerator());
    }

    private void Update() {
        for(int i = 0; i < mParticleInstances.Count; ++i) {
            mTmpParticlePos = mParticleInstances[i].mParticle.transform.localPosition;
            // Speed is added per frame and is not scaled by Time.deltaTime, so with mSpeed (1, 3)
            // a particle rises 1 to 3 local units each frame, and a higher frame rate moves it
            // faster.
            mTmpParticlePos.y += mParticleInstances[i].mSpeed;
            mParticleInstances[i].mParticle.transform.localPosition = mTmpParticlePos;
        }

        for(int i = 0; i < mParticleInstances.Count; ++i) {
            // Particles at or above the top border's y are hidden and queued for reuse instead of
            // destroyed.
            if(mParticleInstances[i].mParticle.transform.localPosition.y >= mTopBorder.localPosition.y) {
                var item = mParticleInstances[i];
                mParticleInstances.Remove(item);
                NGUITools.SetActive(item.mParticle, false);
                mParticlesPool.Enqueue(item);
            }
        }
    }

    private IEnumerator ParticlesGenerator() {
        GUIParticle newParticle;

        if(mParticlesPool.Count == 0) {
            newParticle = new GUIParticle();
            newParticle.mParticle = NGUITools.AddChild(gameObject, mParticlePrefab);
        } else {
            newParticle = mParticlesPool.Dequeue();
            NGUITools.SetActive(newParticle.mParticle, true);
        }

        var pos = Vector3.zero;
        pos.x = Random.Range(mLeftButtomBorder.localPosition.x, mRightButtomBorder.localPosition.x);
        pos.y = mLeftButtomBorder.localPosition.y;
        var size = Vector3.one;
        size *= Random.Range(mSize.x, mSize.y);
        newParticle.mParticle.transform.localPosition = pos;
        newParticle.mParticle.transform.localScale = size;
        newParticle.mSpeed = Random.Range(mSpeed.x, mSpeed.y);
        mParticleInstances.Add(newParticle);
        // After a random wait from mTimeBetween, a new run of this coroutine spawns the next
        // particle, so generation continues until OnDestroy stops all coroutines.
        yield return new WaitForSeconds(Random.Range(mTimeBetween.x, mTimeBetween.y));
        StartCoroutine(ParticlesGenerator());
    }

    private void OnDestroy() {
        StopAllCoroutines();
    }

    private class GUIParticle {
        public GameObject mParticle;
        public float mSpeed;
    }
}
