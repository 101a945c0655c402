/*
 * Displays one received reward on a result panel. Init picks the presentation from the reward
 * type. Items get an enlarged layout, a click handler that opens the reward description, and
 * optional dragon buff decorations. Materials and essences get a material icon with a count, and
 * other counted types get a currency sprite, a count label and a hint. Amulets also show a rarity
 * rating, and OnDestroy releases the accessory, the hint binding and the loaded textures.
 */
using Assets.Scripts.Gui.Dialog;
using Assets.Scripts.Rewards;
using DLFUtils;
using UnityEngine;

/// <summary>
/// Reward Item On result panel * Reward includes : item, resources, experience, ...
/// </summary>
public class DLFRewardItem : MonoBehaviour
{
    const string ITEM_BG_SPRITE_NAME = "bg_glow";

    [SerializeField] DLFMaterialItemMediator mMaterialIcon;
    [SerializeField] DLFTextureLoaderMediator mItemTexture;
    [SerializeField] UISprite mBackGround;
    [SerializeField] UISprite mCurrencySprite;
    [SerializeField] UILabel mLabelCount;
    [SerializeField] UIButton mIconButton;
    [SerializeField] GameObject mAccessoryPrefab;
    /// <summary>
    /// Created from mAccessoryPrefab on the first buffed item and reused after that; destroyed in
    /// OnDestroy.
    /// </summary>
    [SerializeField] GameObject mAccessoryInstance;
    [SerializeField] RarityRatingElement mRatingObject;
    /// <summary>
    /// Serialized, so an instance saved with this flag set skips the one-time layout change in
    /// TransformToItem.
    /// </summary>
    [SerializeField] bool mIsTransformed = false;

    private Assets.Scripts.Rewards.RecievedReward _recievedReward;
    public void Init(Assets.Scripts.Rewards.RecievedReward recievedReward)
    {
        _recievedReward = recievedReward;

        var itemType = _recievedReward.RewardType;
        switch (itemType)
        {
            case RewardType.ITEM:
                if (!mIsTransformed)
                {
                    TransformToItem();
                }

                // Clearing before adding keeps repeated Init calls from stacking click handlers.
                mIconButton.onClick.Clear();
                EventDelegate.Add(mIconButton.onClick, OnItemClick);

                SetupItemBuff(_recievedReward.IsBuffed, _recievedReward.Definition);

                break;
            case RewardType.EXPERIENCE:
            case RewardType.GAME_BALANCE:
            case RewardType.REAL_BALANCE:
            case RewardType.FOOD:
            case RewardType.ENERGY:
            case RewardType.BATTLE_POINTS:
                mLabelCount.text = _recievedReward.GetLabelText();
                HintManager.Instance.BindHint(this, _recievedReward.GetHint());
                break;
            case RewardType.ESSENCE:
            case RewardType.MATERIAL:
                // For these two types the definition is cast to ResourceDefinition.
                mMaterialIcon.Init((ResourceDefinition)_recievedReward.Definition, _recievedReward.Amount);
                mLabelCount.text = _recievedReward.GetLabelText();
                HintManager.Instance.BindHint(this, _recievedReward.GetHint());
                break;

            default:
                mLabelCount.text = _recievedReward.GetLabelText();
                break;
        }

        // Update visual reward stuffs
        bool isItem = itemType == RewardType.ITEM || itemType == RewardType.MATERIAL || itemType == RewardType.ESSENCE;
        
        // Items, materials and essences show the texture, and every other type shows a currency
        // sprite. The count label is hidden only for plain items.
        NGUITools.SetActive(mItemTexture.gameObject, isItem);
        NGUITools.SetActive(mCurrencySprite.gameObject, !isItem);
        NGUITools.SetActive(mLabelCount.gameObject, itemType != RewardType.ITEM);

        if (!isItem)
        {
            mCurrencySprite.spriteName = RewardElementMediator.SpriteNameRewardType(itemType);
        }

        AmuletDefinition amuletDefn = _recievedReward.Definition as AmuletDefinition;
        Disabler.SetActive(mRatingObject.gameObject, amuletDefn != null);

        if (amuletDefn != null)
        {
            mRatingObject.SetRarity(amuletDefn.Rarity);
        }

        // Every reward is drawn at 65% of its prefab scale.
        transform.localScale = Vector3.one * 0.65f;
    }

    /// <summary>
    /// Enlarges the background to 155x155 with the glow sprite and the item icon to 100x100, once
    /// only; the flag turns later calls into no-ops.
    /// </summary>
    public void TransformToItem()
    {
        if (!mIsTransformed)
        {
            mBackGround.transform.localPosition = Vector3.zero;
            mBackGround.SetDimensions(155, 155);
            mBackGround.spriteName = ITEM_BG_SPRITE_NAME;
            mItemTexture.LoadingElement.Sprite.SetDimensions(100, 100);
            mItemTexture.Texture.SetDimensions(100, 100);
            mMaterialIcon.gameObject.transform.localPosition = Vector3.zero;
            mBackGround.Invalidate(false);
            mIsTransformed = true;
        }
    }

    /// <summary>
    /// A buffed reward whose definition is a dragon buff with a dragon definition shows the dragon
    /// icon, battle rank and level on the accessory and uses the dragon name as its hint. An
    /// unbuffed reward hides the accessory and loads its icon from the dragon definition, or
    /// otherwise from the definition cast to ObjectDefinition.
    /// </summary>
    private void SetupItemBuff(bool _buffed, BaseDefinition _mDef)
    {
        if (_buffed)
        {
            if (mAccessoryPrefab != null && mAccessoryInstance == null)
            {
                mAccessoryInstance = NGUITools.AddChild(gameObject, mAccessoryPrefab);
            }

            if (mAccessoryInstance != null)
            {
                mAccessoryInstance.transform.localPosition = new Vector3(-43, 43, 0);
            }
            var accessoryComponent = mAccessoryInstance == null ? null : mAccessoryInstance.GetComponent<DLFRewardItemBuff>();

            DLFDragonBuffDefinition _def = _mDef as DLFDragonBuffDefinition;
            
            DragonDefinition _dragonDefinition = _def == null ? null : _def.GetDragonDefinition;

            if (_def != null && _dragonDefinition != null && accessoryComponent != null)
            {
                // Copies the dragon name onto the buff definition's ItemName.
                _def.ItemName = _dragonDefinition.Name;

                mItemTexture.LoadTexture(_dragonDefinition.IconNameId);

                // The rank is taken from the battle rank property through
                // BattleRangForVictoryCount, and the level comes from the feed count property.
                accessoryComponent.SetBattleRank(DLFUtility.BattleRangForVictoryCount(_def.GetProperty(DLFDragonBuffDefinition.PROPERTY_BATTLE_RANK)).Key);
                accessoryComponent.SetLevel(_def.GetProperty(DLFDragonBuffDefinition.PROPERTY_FEED_COUNT));
                HintManager.Instance.BindHint(this, _dragonDefinition.Name);
                Disabler.SetActive(mAccessoryInstance, true);
            }
        }
        else
        {
            if (mAccessoryInstance != null && mAccessoryInstance.activeSelf)
            {
                Disabler.SetActive(mAccessoryInstance, false);
            }

            mItemTexture.LoadTexture((_mDef is DragonDefinition) ? ((DragonDefinition)_mDef).IconNameId : ((ObjectDefinition)_mDef).IconId);
            // The hint casts the reward definition to ObjectDefinition to read its name.
            HintManager.Instance.BindHint(this, ((ObjectDefinition)_recievedReward.Definition).Name);
        }
    }

    /// <summary>
    /// Opens the shared info dialog with the description of the reward passed to Init.
    /// </summary>
    public void OnItemClick()
    {
        InfoDialogService.I.ShowInfoDialog(_recievedReward.Description);
    }

    public void Clear()
    {
        mItemTexture.Unload();
        mMaterialIcon.Clear();
    }

    void OnDestroy()
    {
        if (mAccessoryInstance != null)
        {
            Destroy(mAccessoryInstance);
        }

        HintManager.Instance.UnbindHint(this);
        Clear();
    }
}
