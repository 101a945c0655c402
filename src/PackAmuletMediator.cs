/*
 * Pack slot for amulet products. After the base SetItem, it looks up the amulet by the item's
 * TypeId and fills the element icons, the rarity rating and the effect descriptions.
 */
using UnityEngine;

[Garsatia.Gui.PlatformSpecificView(Garsatia.Core.Config.RunPlatform.All, typeof(PackAmuletMediator), "PackAmulet")]
public class PackAmuletMediator : PackMediatorBase
{
    #region Serialized Fields

    [SerializeField]
    private CarouselElementList mElementsList;

    [SerializeField]
    private RarityRatingElement mRarityRating;

    [SerializeField]
    private UILabel mEffect;
    #endregion

    #region Public Methods

    public override void SetItem(string currency, string productId, PackDefinition.PackItem item, bool isGold)
    {
        base.SetItem(currency, productId, item, isGold);
        // The item is dereferenced without a check, so a non-null item is required.
        // DialogPacksMediator creates this view only for Amulet items.
        var amulet = DataCenter.Definitions.Amulets.GetAmulet(item.TypeId);

        mElementsList.SetElements(amulet.Elements, ElementIconType.MarketIcon);
        mRarityRating.SetRarity(amulet.Rarity);
        mEffect.text = amulet.Effects.GetEffectsDescriprionsList();
    }
    #endregion

    #region Private Methods

    public override ViewType ViewType { get { return ViewType.ChildComponent; } }
    #endregion
}
