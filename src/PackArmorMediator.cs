/*
 * Pack card for an armor item. The base class fills the shared pack fields, then the armor
 * definition is looked up by the item's TypeId. Its defense and attack values go into the labels
 * under the armor and attack widgets, its elements into the carousel as market icons, and its
 * rarity into the rating element.
 */
using UnityEngine;
using Garsatia.Core.Config;
using Garsatia.Gui;
using System.Linq;

[PlatformSpecificView(RunPlatform.All, typeof(PackArmorMediator), "PackArmor")]
public class PackArmorMediator : PackMediatorBase
{
    [SerializeField]
    private UIWidget mArmor;

    [SerializeField]
    private UIWidget mAttack;

    [SerializeField]
    private CarouselElementList mElementsList;

    [SerializeField]
    private RarityRatingElement mRarityRating;

    [SerializeField]
    private UISprite mMaxIcon;

    private UIWidget[] _objectsToShowAfterNGUILayout;

    /// <summary>
    /// The base call runs first, so listeners, price and bonus fields are set before the
    /// armor-specific values.
    /// </summary>
    public override void SetItem(string currency, string productId, PackDefinition.PackItem item, bool isGold)
    {
        base.SetItem(currency, productId, item, isGold);

        ArmorDefinition armor = DataCenter.Definitions.Armors.GetArmor(item.TypeId);
        ApplyValues(armor);
    }

    private void ApplyValues(ArmorDefinition armor)
    {
        // Each widget is expected to have a UILabel somewhere among its children, which receives
        // the number.
        var armorLabel = mArmor.gameObject.GetComponentInChildren<UILabel>();
        var weaponLabel = mAttack.gameObject.GetComponentInChildren<UILabel>();

        armorLabel.text = armor.Defense.ToString();
        weaponLabel.text = armor.Attack.ToString();

        mElementsList.SetElements(armor.Elements, ElementIconType.MarketIcon);
        mRarityRating.SetRarity(armor.Rarity);
    }
    
    public override ViewType ViewType
    {
        get
        {
            return ViewType.ChildComponent;
        }
    }
}
