/*
 * Shows one team's dragon portraits in three slots: the current dragon in the master slot with its
 * level and rarity, and the others in the second and third slots. Textures load asynchronously,
 * and a slot's container is shown only when its texture callback runs, so all three containers
 * start hidden on each call. The icon keys are recorded and released when the component is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DLFTeamContainer : MonoBehaviour
{
    /// <summary>
    /// Set in the scene; the HUD reads it to choose which button to move and where to take armor
    /// from.
    /// </summary>
    [SerializeField]
    private bool mIsPlayerTeam;
    public UILabel currentDragonLevel;
    public UITexture currentDragonPic;

    public UIWidget secondDragonForeground;
    public UITexture secondDragonPic;

    public UIWidget thirdDragonForeground;
    public UITexture thirdDragonPic;

    [SerializeField]
    private GameObject mFirstIconContainer;
    [SerializeField]
    private GameObject mSecondIconContainer;
    [SerializeField]
    private GameObject mThirdIconContainer;
    [SerializeField]
    private RarityRatingElement _rarityRatingElement;

    /// <summary>
    /// Default mid-grey tint, applied to living reserve portraits when darkening is requested.
    /// </summary>
    [SerializeField]
    Color mDeadDragonIconColorMask = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Grows by one entry per slotted dragon on each SetupTeamIcons call; OnDestroy releases each
    /// entry.
    /// </summary>
    List<string> _dragonIconIds = new List<string>();
    private enum EDragonSlot 
    { 
        MASTER_SLOT = 0, 
        SECOND_SLOT, 
        THIRD_SLOT 
    };



    public bool IsPlayerTeam()
    {
        return mIsPlayerTeam;
    }

    public void SetupTeamIcons(string _curDragonId, bool _darkenInActiveDragons = false)
    {
        DLFBattleModel battleModel = Locator.GlobalModel.PlayerModel.Battles.CurrentBattle;

        Dictionary<EDragonSlot, DLFBattleDragonModel> sortedDragons = new Dictionary<EDragonSlot, DLFBattleDragonModel>();
        Dictionary<string, DLFBattleDragonModel> curTeam = battleModel.GetAllDragonsInTeam(_curDragonId);
        foreach (KeyValuePair<string, DLFBattleDragonModel> dragon in curTeam)
        {
            DLFBattleDragonModel dragonModel = dragon.Value;
            bool bDragonIsCurrent = dragon.Key == _curDragonId;
            if (bDragonIsCurrent)
            {
                sortedDragons.Add(EDragonSlot.MASTER_SLOT, dragonModel);
                _rarityRatingElement.SetRarity(dragonModel.Rarity);
            }
            else
            {
                // In a team of three, a dead reserve dragon goes straight to the third slot, which
                // leaves the second slot for the living one. With current A, dead B and living C,
                // B lands in the third slot and C in the second, whichever of them comes first.
                bool bDragonIsDead = dragonModel.CurHP <= 0;
                //If the dragon is dead we add it instantly if the third slot is open
                if (bDragonIsDead && !sortedDragons.ContainsKey(EDragonSlot.THIRD_SLOT) && curTeam.Count == 3)
                {
                    sortedDragons.Add(EDragonSlot.THIRD_SLOT, dragonModel);
                }
                else if(!sortedDragons.ContainsKey(EDragonSlot.SECOND_SLOT))
                {
                    // Any reserve dragon not sent to the third slot takes the second slot first.
                    // In a team of two, a dead reserve lands here and is later hidden, and a
                    // dragon that arrives after both slots are taken gets no slot.
                    sortedDragons.Add(EDragonSlot.SECOND_SLOT, dragonModel);
                }
                else if(!sortedDragons.ContainsKey(EDragonSlot.THIRD_SLOT))
                {
                    sortedDragons.Add(EDragonSlot.THIRD_SLOT, dragonModel);
                }
            }
        }

        // Hidden first so that a slot shown by an earlier call stays off unless its new texture
        // arrives.
        mFirstIconContainer.SetActive(false);
        mSecondIconContainer.SetActive(false);
        mThirdIconContainer.SetActive(false);

        foreach (KeyValuePair<EDragonSlot, DLFBattleDragonModel> dragon in sortedDragons)
        {
            bool bDragonIsAlive = dragon.Value.CurHP > 0;
            _dragonIconIds.Add(dragon.Value.mDragonDef.IconNameId);
            switch (dragon.Key)
            {
                // The master slot is shown whatever the dragon's hp.
                case EDragonSlot.MASTER_SLOT:
                    ResourceStorage.Instance.Get<Texture>(dragon.Value.mDragonDef.IconNameId, this, (Texture _texture) =>
                    {
                        if (currentDragonPic != null)
                        {
                            mFirstIconContainer.SetActive(true);
                            currentDragonPic.mainTexture = _texture;
                        }
                    });
                    currentDragonLevel.text = dragon.Value.level.ToString();
                    break;

                case EDragonSlot.SECOND_SLOT:
                    // A dead dragon's slot stays hidden, and no texture is requested for it.
                    if (!bDragonIsAlive)
                    {
                        mSecondIconContainer.SetActive(false);
                    }
                    else
                    {
                        ResourceStorage.Instance.Get<Texture>(dragon.Value.mDragonDef.IconNameId, this, (Texture _texture) =>
                        {
                            if (secondDragonPic != null)
                            {
                                mSecondIconContainer.SetActive(true);
                                secondDragonPic.mainTexture = _texture;
                                // Darkening tints both the picture and its foreground frame with
                                // the mask color.
                                if (_darkenInActiveDragons)
                                {
                                    secondDragonPic.color = mDeadDragonIconColorMask;
                                    secondDragonForeground.color = mDeadDragonIconColorMask;
                                }
                            }
                        });
                    }
                    break;

                case EDragonSlot.THIRD_SLOT:
                    if (!bDragonIsAlive)
                    {
                        mThirdIconContainer.SetActive(false);
                    }
                    else
                    {
                        ResourceStorage.Instance.Get<Texture>(dragon.Value.mDragonDef.IconNameId, this, (Texture _texture) =>
                        {
                            if (thirdDragonPic != null)
                            {
                                mThirdIconContainer.SetActive(true);
                                thirdDragonPic.mainTexture = _texture;
                                if (_darkenInActiveDragons)
                                {
                                    thirdDragonPic.color = mDeadDragonIconColorMask;
                                    thirdDragonForeground.color = mDeadDragonIconColorMask;
                                }
                            }
                        });
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Releases every recorded icon key, then clears the three portrait textures.
    /// </summary>
    void OnDestroy()
    {
        foreach (var resId in _dragonIconIds)
        {
            ResourceStorage.Instance.ReleaseResourceByKey(resId);
        }
        currentDragonPic.mainTexture = null;
        secondDragonPic.mainTexture = null;
        thirdDragonPic.mainTexture = null;
    }
}
