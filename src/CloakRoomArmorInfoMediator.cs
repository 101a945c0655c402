/*
 * Shows the stats of a currently equipped armor and colors them against another armor. Init with a
 * definition fills the labels and icon from the given model and remembers it for later
 * comparisons. With a null definition, Init shows the "no armor" state instead. CompareArmors then
 * colors the attack and defence labels for a candidate.
 */
using UnityEngine;

public class CloakRoomArmorInfoMediator : MonoBehaviour
{
	[SerializeField]
	private TextureLoaderMediator mIcon;

	[SerializeField]
	private UILabel mDefenceLabel;

	[SerializeField]
	private UILabel mAttackLabel;

	[SerializeField]
	private UILabel mHeaderLabel;

	[SerializeField]
	private RarityRatingElement mRarity;

	[SerializeField]
	private UILabel mNoArmorLabel;

	[SerializeField]
	private GameObject mInfoContainer;

	private static Color RED = GuiColors.RED_LABEL;
	private static Color GREEN = GuiColors.GREEN_LABEL;

	private ArmorModel mArmorModel;

	/// <summary>
	/// A null definition returns early, so a model stored by an earlier call is still used by
	/// CompareArmors.
	/// </summary>
	public void Init(ArmorDefinition def, ArmorModel dragon)
	{
		SetActive(true);

		if (def == null)
		{
			InitEmpty();
			return;
		}
		
		mArmorModel = dragon;

        mAttackLabel.text = dragon.Attack.ToString();
		mDefenceLabel.text = dragon.Defense.ToString();
        mHeaderLabel.text = def.Name;
		mRarity.SetRarity(def.Rarity);

		mIcon.LoadTexture(def.IconId);
	}

	public void CompareArmors(ArmorModel model)
	{
		if (mArmorModel == null)
		{
			return;
		}

		// Comparing with no armor marks both stats green.
		if (model == null)
		{
			mDefenceLabel.color = GREEN;
			mAttackLabel.color = GREEN;
		}
		else
		{
			// Equal values leave the color unchanged; a candidate attack of 8 against a current 10
			// gives green.
			if (model.Attack < mArmorModel.Attack)
			{
				mAttackLabel.color = GREEN;
			}
			else if (model.Attack > mArmorModel.Attack)
			{
				mAttackLabel.color = RED;
			}

			if (model.Defense < mArmorModel.Defense)
			{
				mDefenceLabel.color = GREEN;
			}
			else if (model.Defense > mArmorModel.Defense)
			{
				mDefenceLabel.color = RED;
			}
		}
	}

	public void InitEmpty()
	{
		SetActive(false);
	}

	void SetActive(bool _active)
	{
		NGUITools.SetActive(mInfoContainer, _active);

		// The no-armor label is optional and, when present, is always in the opposite state to the
		// info container.
		if(mNoArmorLabel != null)
		{
			NGUITools.SetActive(mNoArmorLabel.gameObject, !_active);
		}
	}
}
