/*
 * Shows one dragon in a team-selection list. Assigning mDragon fills the level, icon, availability
 * background and armor indicator, then asks ResourceStorage for the dragon prefab. OnPrefabLoaded
 * instantiates the prefab under the transform given to Setup, applies armor, scales it to 70% and
 * puts it on layer 28. Setup should run first, because both clearing and loading use mSlotPos. A
 * click passes the current dragon to OnPressSlotButton.
 */
using Garsatia.Gui;
using System;
using UnityEngine;

public class DLFDragonsTeamDragonSelectSlot : MonoBehaviour
{
    private DragonModelData3 mCurDragon;
    private Transform mSlotPos;
    private GameObject mDragonInstance;

#pragma warning disable 0649
    [SerializeField]
    private UILabel mDraconLavelLable;
    [SerializeField]
    private TextureLoaderMediator mDragonAvatarTexture;
    [SerializeField]
    private UIButton mButton;
    [SerializeField]
    private UISprite mBackground;    
    [SerializeField]
    private UISprite mBackgroundBusy;
    #pragma warning restore 0649

    [SerializeField]
    private Transform _armorPresenceIndicator;

    public DragonModelData3 mDragon
    {
        get
        {
            return mCurDragon;
        }
        set
        {
            // Assigning null releases the loaded resources, hides the slot, and destroys the
            // instance and every child under the slot position.
            if (value == null)
            {
                ClearReferencedMeshesFromDragonModel();
                mCurDragon = null;
                NGUITools.SetActive(gameObject, false);
                UnityEngine.Object.Destroy(mDragonInstance);
                // Unity's Destroy is deferred to the end of the frame, so childCount stays the
                // same while this index loop runs.
                for (int i = 0; i < mSlotPos.transform.childCount; i++)
                {
                    Destroy(mSlotPos.transform.GetChild(i).gameObject);
                }
            }
            else
            {
                // The previous dragon's resources are released while mCurDragon still points to
                // it, because the release uses its TypeId and prefab name.
                ClearReferencedMeshesFromDragonModel();
                UnityEngine.Object.Destroy(mDragonInstance);
                mDragonInstance = null;
                mCurDragon = value;
                mDraconLavelLable.text = mCurDragon.Level.ToString();
                mDragonAvatarTexture.LoadTexture(mCurDragon.Icon, false);
                NGUITools.SetActive(gameObject, true);
                ReloadResource();

                // Only Available shows the normal background. Every other availability value shows
                // the busy background.
                switch (mCurDragon.Availability)
                {
                    case DragonAvailability.Available:
                        NGUITools.SetActive(mBackground.gameObject, true);
                        NGUITools.SetActive(mBackgroundBusy.gameObject, false);
                        break;
                    default:
                        NGUITools.SetActive(mBackground.gameObject, false);
                        NGUITools.SetActive(mBackgroundBusy.gameObject, true);
                        break;
                }

                Disabler.SetActive(_armorPresenceIndicator, mCurDragon.Dragon.HasArmor);
            }
        }
    }
    private void OnPrefabLoaded(GameObject _loadedPrefab)
    {
        if (mSlotPos == null)
        {
            return;
        }
        for (int i = 0; i < mSlotPos.transform.childCount; i++)
        {
            Destroy(mSlotPos.transform.GetChild(i).gameObject);
        }
        // Because && binds tighter than ||, this condition catches a stale load: the dragon
        // changed since the request and the prefab name no longer matches. In that case the prefab
        // is requested again for the current dragon, or dropped if the slot is empty.
        if (mCurDragon != null && mCurDragon.Def.DragonPrefabName != _loadedPrefab.name || mCurDragon == null)
        {
            if (mCurDragon != null)
            {
                ReloadResource();
            }
            return;
        }
        // Old children were already destroyed above, so the slot holds only this instance.
        mDragonInstance = UnityEngine.Object.Instantiate(_loadedPrefab);
        SetArmor();

        DLFUtils.DLFUtility.SetGOParent(mSlotPos, mDragonInstance.transform, DLFUtils.DLFUtility.EResetTransformFlags.LOCAL_POSITION | DLFUtils.DLFUtility.EResetTransformFlags.LOCAL_ROTATION);
        mDragonInstance.transform.localScale = mDragonInstance.transform.localScale * 0.7f;
		DLFUtils.DLFUtility.SetGOLayer(mDragonInstance.gameObject.transform, 28);
    }
 
    public System.Action<DragonModelData3> OnPressSlotButton;

    public void Setup(Transform _slotPosition)
    {
        mSlotPos = _slotPosition;
        EventDelegate.Add(mButton.onClick, new EventDelegate.Callback(OnPressAvatarButton));
    }

    private void SetArmor()
    {
        // Does nothing without an armor id or when armor display is turned off. It throws if the
        // storage item or its armor definition is missing.
        int? modelArmorId = mCurDragon.Dragon.ArmorId;
        if (!modelArmorId.HasValue || !PlayerPreferences.ShowArmor)
        {
            return;
        }

        ForgeStorageItemModel item = Locator.GlobalModel.ForgeStorage.Items[modelArmorId.Value];
        if (item == null)
        {
            throw new Exception("Armor item " + modelArmorId + " missing!");
        }

        ArmorDefinition armor = Locator.GlobalModel.Definitions.Armors.GetArmor(item.TypeId);
        if (armor == null)
        {
            throw new Exception("Armor type " + modelArmorId + " missing!");
        }
        WearDragonHelper.UpdateArmor(mDragonInstance, armor.SetUrl);
    }
 
    private void OnPressAvatarButton()
    {
        OnPressSlotButton(mCurDragon);
    }

    /// <summary>
    /// Releases only when both an instance and a dragon exist. It frees resources by the dragon's
    /// TypeId and unloads its prefab name.
    /// </summary>
    public void ClearReferencedMeshesFromDragonModel()
    {
        if (mDragonInstance == null)
        {
            return;
        }
        if (mCurDragon == null)
        {   
            return;
        }

        ResourceStorage.Instance.ReleaseResourceByKey(mCurDragon.TypeId, false);
        ResourceStorage.Instance.Unload(mCurDragon.Def.DragonPrefabName);
    }

    private void OnDestroy()
    {
        OnPressSlotButton = null;
        Destroy(mDragonInstance);
        mDragonInstance = null;
    }

    /// <summary>
    /// Every new request first releases the current resources and destroys the current instance.
    /// OnPrefabLoaded then assigns the new instance.
    /// </summary>
    private void ReloadResource()
    {
        ClearReferencedMeshesFromDragonModel();
        if (mDragonInstance!=null)
        {
            Destroy(mDragonInstance);
        }
        ResourceStorage.Instance.Get<GameObject>(mCurDragon.Def.DragonPrefabName, this, OnPrefabLoaded, false, true);
    }
}
