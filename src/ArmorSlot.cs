using UnityEngine;

/// <summary>
/// One armor slot of a smeltery dialog: the stored armor put in it, shown by its icon and rarity;
/// while empty the slot shows its pick label instead.
/// </summary>
public class ArmorSlot
{
    private readonly TextureLoaderMediator mTexture;
    private readonly UIButton mButton;
    private readonly UILabel mLabel;
    private readonly RarityRatingElement mRarity;

    public ArmorSlot(int id, TextureLoaderMediator texture, UIButton button, UILabel label, RarityRatingElement rarity)
    {
        Id = id;
        mTexture = texture;
        mButton = button;
        mLabel = label;
        mRarity = rarity;
        Set(null);
    }

    public int Id { get; private set; }

    public ArmorModel ArmorModel { get; private set; }

    public ArmorDefinition Definition { get; private set; }

    public int ArmorItemId
    {
        get { return ArmorModel != null ? ArmorModel.ItemId : 0; }
    }

    public bool IsSet()
    {
        return ArmorModel != null;
    }

    /// <summary>
    /// Puts the armor in the slot; null empties it.
    /// </summary>
    public void Set(ArmorModel armor)
    {
        ArmorModel = armor;
        Definition = armor != null ? Locator.Def.Armors.GetArmor(armor.TypeId) : null;

        if (mTexture != null)
        {
            if (Definition != null)
                mTexture.LoadTexture(Definition.IconId);
            else
                mTexture.Unload();
        }
        if (mLabel != null)
        {
            mLabel.gameObject.SetActive(Definition == null);
        }
        if (mRarity != null)
        {
            mRarity.gameObject.SetActive(Definition != null);
            if (Definition != null)
                mRarity.SetRarity(Definition.Rarity);
        }
    }

    /// <summary>
    /// 1 when the slot holds an armor of this definition, else 0.
    /// </summary>
    public int CountForItem(ObjectDefinition def)
    {
        return Definition != null && def != null && Definition.TypeId == def.TypeId ? 1 : 0;
    }
}
