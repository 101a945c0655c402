/*
 * Holds inspector-assigned references to the labels, slider, rank label, element list and armor
 * picture that show one dragon's info. It has no logic of its own.
 */
using UnityEngine;
using Garsatia.Gui;

public class DLFDragonInfo : MonoBehaviour
{
    public string mId;
    public UILabel dragonName;
    public UILabel dragonType;
    public UILabel dragonExpLabel;
    public CarouselElementList mElementListManager;
    public DragonRankLabel draconRank;
    public DLFCompositeColorSlider DragonExpSlider;
    public DragonArmorPicture dragonArmor;


}
