/*
 * Fills a web-platform dialog with one armor definition's name, attack, defence, rarity, elements
 * and icon.
 */
using UnityEngine;
using Garsatia.Gui;
using Garsatia.Core.Config;

[PlatformSpecificView(RunPlatform.Web, typeof(DialogArmorTransformMediator), "DialogArmorTransformation")]
public class DialogArmorTransformMediator : ViewBase {

	[SerializeField] private UILabel mAttackLabel;
	[SerializeField] private UILabel mDefenceLabel;
	[SerializeField] private UILabel mArmorLabel;
	[SerializeField] private RarityRatingElement mRarityElement;
	[SerializeField] private CarouselElementList mCarouselElementList;
	[SerializeField] private TextureLoaderMediator mIcon;

	/// <summary>
	/// Reads only from the definition, with no view model or snapshots. Attack and defence use
	/// current-culture ToString, and the icon's texture load starts last.
	/// </summary>
	public void initDescriptionMode(ArmorDefinition armorDef)
	{
		mAttackLabel.text = armorDef.Attack.ToString();
		mDefenceLabel.text = armorDef.Defense.ToString();
		mArmorLabel.text = armorDef.Name.ToString();

		mRarityElement.SetRarity(armorDef.Rarity);
		mCarouselElementList.SetElements(armorDef.Elements, ElementIconType.MarketIcon);
		mIcon.LoadTexture(armorDef.IconId, false);
	}

	public override ViewType ViewType
	{
		get
		{
			return ViewType.Dialog;
		}
	}
}
