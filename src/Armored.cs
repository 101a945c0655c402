/*
 * Armored dresses a character with an ArmorSet and can strip it again. Set hides the unarmored
 * object and shows the armored ones. For each armor in the set, it hands the armor to every body
 * Part registered for that armor's type, using lists grouped lazily in Cache. Finally it places
 * the set's body material in one slot of the body renderer. Each Part hangs one clone of the armor
 * on each of its attach points and pushes its deformation parameters into the clones. Because the
 * component also runs in the editor, destruction and material edits branch on
 * Application.isPlaying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Armored : MonoBehaviour
{
    /// <summary>
    /// A Part is one body region that takes armor of a single type. mPart is shown when no armor is
    /// worn, and mPartCut is shown when armor is worn. mScale and the eight FFD vectors go to both
    /// the armor material and any FFD box.
    /// </summary>
    [Serializable]
    public class Part
    {
        [SerializeField]
        Armor.Type mType;
        [SerializeField]
        GameObject mPart;
        [SerializeField]
        GameObject mPartCut;
        [SerializeField]
        Transform[] mPoints;
        [SerializeField]
        Vector4 mScale = new Vector4(1, 1, 1, 0);

        [SerializeField]
        Vector3 mFFD1;
        [SerializeField]
        Vector3 mFFD2;
        [SerializeField]
        Vector3 mFFD3;
        [SerializeField]
        Vector3 mFFD4;
        [SerializeField]
        Vector3 mFFD5;
        [SerializeField]
        Vector3 mFFD6;
        [SerializeField]
        Vector3 mFFD7;
        [SerializeField]
        Vector3 mFFD8;

        /// <summary>
        /// This holds the clones made by SetArmor and is emptied by DestroyArmor. It is serialized
        /// so that clones made in the editor are still tracked.
        /// </summary>
        [SerializeField, HideInInspector]
        List<Armor> mArmors = new List<Armor>();

        public Armor.Type ArmorType
        {
            get
            {
                return mType;
            }
        }

        public void SetArmor(Armor _armor, int _layer)
        {
            // Old clones are removed first so that repeated calls do not stack copies under the
            // points. This removes every child of each point, not only the armor clones.
            DestroyArmor();

            // An armor with no view counts as no armor: the cut model is hidden, the full model is
            // shown, and nothing is attached.
            bool enableModel = _armor != null && _armor.GameView != null;

            if (mPartCut != null)
            {
                mPartCut.SetActive(enableModel);
            }

            if (mPart != null)
            {
                mPart.SetActive(!enableModel);
            }

            if (!enableModel)
            {
                return;
            }

            // One clone is made per point, so three points give three copies, each with its own
            // material instance.
            for (int i = 0; i < mPoints.Length; i++)
            {
                Armor armor = _armor.Clone();

                armor.SetMaterialParams(mScale, mFFD1, mFFD2, mFFD3, mFFD4, mFFD5, mFFD6, mFFD7, mFFD8);

                // The clone is reset to the point's exact position, rotation and unit scale. It
                // takes the layer passed in, which Set supplies from the unarmored object.
                armor.GameView.transform.parent = mPoints[i].transform;
                armor.GameView.transform.localPosition = Vector3.zero;
                armor.GameView.transform.localRotation = Quaternion.identity;
                armor.GameView.transform.localScale = Vector3.one;
                armor.GameView.layer = _layer;

                mArmors.Add(armor);
            }

            // The FFD boxes are set up only after all clones exist, so every clone gets the same
            // parameters.
            InitFFD();
        }

        public void Disable()
        {
            if (mPartCut != null)
            {
                mPartCut.SetActive(false);
            }

            if (mPart != null)
            {
                mPart.SetActive(false);
            }

            DestroyArmor();
        }

        void DestroyArmor()
        {
            for (int i = 0; i < mPoints.Length; i++)
            {
                // Children are removed from the last index down. DestroyImmediate removes a child
                // at once and shifts later indices, so counting down keeps the remaining indices
                // valid.
                for (int j = mPoints[i].childCount - 1; j >= 0; j--)
                {
                    Transform tr = mPoints[i].GetChild(j);
                    if (Application.isPlaying)
                    {
                        UnityEngine.Object.Destroy(tr.gameObject);
                    }
                    else
                    {
                        UnityEngine.Object.DestroyImmediate(tr.gameObject);
                    }
                }
            }

            mArmors.Clear();
        }

        FFDBox GetFFDBox(Armor _armor)
        {
            if (_armor.GameView == null)
            {
                return null;
            }

            var ffdTransform = _armor.GameView.transform.Find("FFD");

            // A child named "FFD" must exist and must itself be active (activeSelf ignores
            // parents); otherwise no box is used.
            if (ffdTransform == null || !ffdTransform.gameObject.activeSelf)
            {
                return null;
            }

            return ffdTransform.GetComponent<FFDBox>();
        }

        void InitFFD()
        {
            foreach (Armor armor in mArmors)
            {
                FFDBox ffdBox = GetFFDBox(armor);
                if (ffdBox != null)
                {
                    ffdBox.Init(mScale, mFFD1, mFFD2, mFFD3, mFFD4, mFFD5, mFFD6, mFFD7, mFFD8);
                }
            }
        }
    }

    [SerializeField]
    GameObject mUnarmored;
    [SerializeField]
    Renderer mBodyPartRenderer;
    /// <summary>
    /// This is the slot in the body renderer's material array that Set replaces. The default of 1
    /// is the second slot.
    /// </summary>
    [SerializeField]
    int mBodyMaterialIndex = 1; 
    [SerializeField]
    GameObject[] mArmered;
    [SerializeField]
    Part[] mBody;

    public IEnumerable<Part> Body
    {
        get
        {
            return mBody;
        }
    }

    Dictionary<Armor.Type, LinkedList<Part>> mCache;
    /// <summary>
    /// The cache is built on first access and never rebuilt, so later changes to mBody are not
    /// seen. Within each type, parts keep their mBody order; two Helm parts give a list of two.
    /// </summary>
    Dictionary<Armor.Type, LinkedList<Part>> Cache
    {
        get
        {
            if (mCache == null)
            {
                mCache = new Dictionary<Armor.Type, LinkedList<Part>>();
                foreach (Part part in mBody)
                {
                    LinkedList<Part> parts;
                    if (!mCache.TryGetValue(part.ArmorType, out parts))
                    {
                        parts = new LinkedList<Part>();
                        mCache.Add(part.ArmorType, parts);
                    }

                    parts.AddLast(part);
                }
            }

            return mCache;
        }
    }

    public void Set(ArmorSet _armorSet)
    {
        if (mUnarmored != null)
        {
            mUnarmored.SetActive(false);
        }
        else
        {
            Debug.Log(string.Format("Attention! mUnarmored is null at {0}!", this.name));
        }

        for (int i = 0; i < mArmered.Length; i++)
        {           
            var tmpGo = mArmered[i];
            if (tmpGo != null)
            {
                tmpGo.SetActive(true);
            }
            else
            {
                Debug.Log(string.Format("Attention! mArmered[i] is null at {0}!", this.name));
            }    
        }

        // An armor whose type matches no part is ignored.
        foreach (Armor armor in _armorSet)
        {
            LinkedList<Part> parts;
            if (Cache.TryGetValue(armor.ArmorType, out parts))
            {
        
                foreach (Part part in parts)
                {
                    // Parts are armored only when mUnarmored is set, because its layer is the one
                    // given to the clones.
                    if (mUnarmored != null)
                    {
                        if (part != null)
                        {
                            part.SetArmor(armor, mUnarmored.layer);
                        }
                        else
                        {
                            Debug.Log(string.Format("Attention! mBody part is null at {0}!", this.name));
                        }
                    }
                }
            }
        }

        if (mBodyPartRenderer != null)
        {
            // While playing, .materials returns per-renderer instances. In the editor,
            // sharedMaterials changes the asset references directly. Either way, the getter
            // returns a copy of the array, so the array must be assigned back.
            if (Application.isPlaying)
            {
                var materials = mBodyPartRenderer.materials;
                materials[mBodyMaterialIndex] = _armorSet.BodyMaterial;
                mBodyPartRenderer.materials = materials;
            }
            else
            {
                var materials = mBodyPartRenderer.sharedMaterials;
                materials[mBodyMaterialIndex] = _armorSet.BodyMaterial;
                mBodyPartRenderer.sharedMaterials = materials;
            }
        }
    }

    /// <summary>
    /// Disable hides both mPart and mPartCut, unlike SetArmor with no armor, which shows mPart;
    /// here mUnarmored is shown instead.
    /// </summary>
    public void Remove()
    {
        for (int i = 0; i < mBody.Length; i++)
        {
            mBody[i].Disable();
        }

        for (int i = 0; i < mArmered.Length; i++)
        {
            mArmered[i].SetActive(false);
        }

        mUnarmored.SetActive(true);
    }
}
