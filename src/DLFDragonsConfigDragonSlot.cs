/*
 * Displays one configured dragon's level, avatar and armor indicator, and hides itself when
 * cleared. Setup must run first so the button press clears the slot and then raises
 * OnPressSlotButton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DLFDragonsConfigDragonSlot : MonoBehaviour 
{
    public class ConfiguredDragon
    {
        public DragonDefinition DragonDef;
        public string Name;
        public int Level;
        public int Rang;
        public int MaxHP;
        public List<DLFSkillDefiition> selectedSkills = new List<DLFSkillDefiition>();
        public ArmorDefinition Armor;
    }

    private ConfiguredDragon mCurDracon;
    /// <summary>
    /// Assigning null hides the slot's GameObject. Any other value updates the level label,
    /// requests the icon texture, shows the slot, and shows the armor indicator only when Armor is
    /// set.
    /// </summary>
    public ConfiguredDragon mDragon
    {
        get {
            return mCurDracon;
        }
        set
        {
            if (value == null)
            {
                mCurDracon              = null;
                NGUITools.SetActive(gameObject, false);
            }
            else
            {
                mCurDracon              = value;
                mDraconLavelLable.text  = mCurDracon.Level.ToString();
                ResourceStorage.Instance.Get<Texture>(mCurDracon.DragonDef.IconNameId, this, delegate(Texture _texture)
                {
                    // Applies the loaded texture only if the texture field is assigned.
                    if(mDraconAvatarTexture != null)
                    mDraconAvatarTexture.mainTexture = _texture;
                },false, true);                          
                NGUITools.SetActive(gameObject, true);
                NGUITools.SetActive(mArmorIndicator.gameObject, mCurDracon.Armor != null);
            }
        }
    }

    
    [SerializeField] private UILabel    mDraconLavelLable;
    [SerializeField] private UITexture  mDraconAvatarTexture;
    [SerializeField] private UIButton   mButton;
    [SerializeField] private UISprite   mArmorIndicator;


    public Action OnPressSlotButton;

    public void Setup()
    {
        EventDelegate.Add(mButton.onClick, OnPressAvatarButton);
    }

    /// <summary>
    /// The slot is cleared and hidden before listeners are notified, so they see it empty.
    /// </summary>
    public void OnPressAvatarButton()
    {
        mDragon = null;
        if(OnPressSlotButton != null){
            OnPressSlotButton();
        }
    }

    private void OnDestroy()
    {
        // Releases subscribers when the slot is destroyed.
        OnPressSlotButton = null;
    }
}
