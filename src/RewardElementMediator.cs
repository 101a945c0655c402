using System;
using Assets.Scripts.Rewards;
using UnityEngine;

/// <summary>
/// One received reward (quest, dragon task, tournament, league, ad): a currency sprite or, for
/// items, essences and materials, the item's icon, with its amount and, if asked, its name.
/// </summary>
public class RewardElementMediator : MonoBehaviour
{
	[SerializeField]
	private UISprite mBackground;

	[SerializeField]
	private UISprite mCurrencySprite;

	[SerializeField]
	private TextureLoaderMediator mItemTexture;

	[SerializeField]
	private DLFMaterialItemMediator mMaterialIcon;

	[SerializeField]
	private UILabel mCountLabel;

	[SerializeField]
	private UILabel mTitleLabel;

	public RecievedReward Reward { get; private set; }

	/// <summary>
	/// The sprite of a currency-like reward; null for rewards shown by their own icon.
	/// </summary>
	public static string SpriteNameRewardType(RewardType rewardType)
	{
		switch (rewardType)
		{
			case RewardType.ITEM:
			case RewardType.ESSENCE:
			case RewardType.MATERIAL:
				return null;
			default:
				return new RecievedReward(rewardType, 0, null).GetThumbIconId();
		}
	}

	/// <summary>
	/// showTitle shows the reward's name; withHint binds its hint to the element.
	/// </summary>
	public void Init(RecievedReward reward, bool showTitle = false, bool withHint = false)
	{
		Reward = reward;
		var type = reward.RewardType;
		bool isMaterial = type == RewardType.ESSENCE || type == RewardType.MATERIAL;
		bool isItem = type == RewardType.ITEM;
		Disabler.SetActive(mCurrencySprite, !isItem && !isMaterial);
		Disabler.SetActive(mItemTexture, isItem);
		Disabler.SetActive(mMaterialIcon, isMaterial);
		if (isMaterial)
		{
			mMaterialIcon.Init((ResourceDefinition)reward.Definition, reward.Amount);
		}
		else if (isItem)
		{
			mItemTexture.LoadTexture(reward.GetThumbIconId(), false);
		}
		else
		{
			mCurrencySprite.spriteName = SpriteNameRewardType(type);
		}
		Disabler.SetActive(mCountLabel, !isItem || reward.Amount > 1);
		if (mCountLabel != null)
		{
			mCountLabel.text = reward.GetLabelText();
		}
		Disabler.SetActive(mTitleLabel, showTitle);
		if (showTitle && mTitleLabel != null)
		{
			mTitleLabel.text = reward.GetName();
		}
		if (withHint)
		{
			HintManager.Instance.BindHint(this, reward.GetHint());
		}
	}

	public void SetItemBackground(string spriteName)
	{
		if (mBackground != null)
		{
			mBackground.spriteName = spriteName;
		}
	}

	public void SetTitleColor(float r, float g, float b, float a)
	{
		if (mTitleLabel != null)
		{
			mTitleLabel.color = new Color(r, g, b, a);
		}
	}

	/// <summary>
	/// Passes the confirm and cancel handlers to the material icon's description dialog.
	/// </summary>
	public void SubscribeMaterialIconClick(Action onConfirm, Action onCancel)
	{
		if (mMaterialIcon != null)
		{
			mMaterialIcon.OnConfirm += onConfirm;
			mMaterialIcon.OnCancel += onCancel;
		}
	}
}
