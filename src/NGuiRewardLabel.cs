using UnityEngine;

/// <summary>
/// Shows one reward: its amount on the label and its icon on the sprite (or the texture when the
/// icon is not a sprite).
/// </summary>
public class NGuiRewardLabel : MonoBehaviour
{
	[SerializeField]
	private UILabel mAmountLabel;

	[SerializeField]
	private UISprite mIconSprite;

	[SerializeField]
	private UITexture mIconTexture;

	private IRewardData mRewardData;

	public IRewardData RewardData
	{
		get { return mRewardData; }
		set
		{
			mRewardData = value;
			if (value == null)
			{
				return;
			}
			mAmountLabel.text = value.Amount.ToString();
			NGUITools.SetActive(mIconSprite.gameObject, value.IsSpriteView);
			NGUITools.SetActive(mIconTexture.gameObject, !value.IsSpriteView);
			if (value.IsSpriteView)
			{
				mIconSprite.spriteName = value.IconID;
			}
			else
			{
				ResourceStorage.Instance.Get<Texture>(value.IconID, this, texture => mIconTexture.mainTexture = texture);
			}
		}
	}
}
