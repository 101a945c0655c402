/*
 * Armor pairs an armor type with a scene object that can be copied, deformed and destroyed.
 * SetMaterialParams first scales the start size of every particle system under the object, then
 * gives its renderer a new material copy that carries a scale vector and eight FFD vectors. Clone
 * makes a new Armor with its own instantiated copy of the object. Destroy removes that object and
 * picks deferred or immediate destruction depending on whether the game is playing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Armor
{
    public enum Type
    {
        Braser,
        Helm,
        Kneecap,
        Legsute,
        Shoulder,
        Trail,
        Trail_Ring
    }

    [SerializeField]
    private Type mType;
    [SerializeField]
    private GameObject mGameView;

    public Type ArmorType { get { return mType; } }
    public GameObject GameView { get { return mGameView; } }

    public void SetMaterialParams(Vector4 _scale, Vector3 _ffd1, Vector3 _ffd2, Vector3 _ffd3, Vector3 _ffd4, Vector3 _ffd5, Vector3 _ffd6, Vector3 _ffd7, Vector3 _ffd8)
    {
        if (mGameView == null)
        {
            DebugLogs.D.LogError(DebugLogs.LoggingTags.Common, "SetMaterialParams with null mGameView");
            return;
        }

        // The particle factor is the smallest of x, y and z, and w is ignored. For example, a
        // scale of (2, 0.5, 1, 0) multiplies each start size by 0.5. The multiplication builds on
        // the current size, so calling this twice on one object applies the factor twice.
        UpdateParticles(Mathf.Min(_scale.x, _scale.y, _scale.z));

        // The shared material is copied before any vectors are set, so the asset shared with other
        // renderers is not changed. The copy is then assigned through .material.
        Material mat = new Material(mGameView.GetComponent<Renderer>().sharedMaterial);

        mat.SetVector("_Scale", _scale);

        mat.SetVector("_FFD1", _ffd1);
        mat.SetVector("_FFD2", _ffd2);
        mat.SetVector("_FFD3", _ffd3);
        mat.SetVector("_FFD4", _ffd4);
        mat.SetVector("_FFD5", _ffd5);
        mat.SetVector("_FFD6", _ffd6);
        mat.SetVector("_FFD7", _ffd7);
        mat.SetVector("_FFD8", _ffd8);

        mGameView.GetComponent<Renderer>().material = mat;
    }

    public Armor Clone()
    {
        // The copy is a separate scene object that belongs to the caller, who must destroy it.
        return new Armor()
        {
            mType = mType,
            mGameView = UnityEngine.Object.Instantiate<GameObject>(mGameView)
        };
    }

    public void Destroy()
    {
        if (mGameView != null)
        {
            // Object.Destroy is only allowed while playing. In the editor, DestroyImmediate is
            // used instead.
            if (Application.isPlaying)
            {
                UnityEngine.Object.Destroy(mGameView);
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(mGameView);
            }
        }
    }

    void UpdateParticles(float _scale)
    {
        List<ParticleSystem> particleSystems = mGameView.GetComponentsInChildren<ParticleSystem>().ToList();
        foreach (ParticleSystem particleSystem in particleSystems)
        {
            particleSystem.startSize *= _scale;
        }
    }
}
